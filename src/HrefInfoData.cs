/*
 * Holds the name and parameter dictionary of a hyperlink. The display properties build their text
 * by passing the stored name between bracket strings to FormatMore. Parameters serializes dic to
 * JSON through Jsontext each time it is read.
 */
using System.Collections.Generic;
using Pathfinding.Serialization.JsonFx;

public class HrefInfoData
{
    private string name;
    public string Name 
    {
        get { return name; }
        set { name = value; }
    }
    public string ShowName
    {
        get { return Extensions.FormatMore("[", Name, "]"); }
    }
    private string showName;
    private string playerName;
    public string PlayerName
    {
        // The setter stores the bare name; the brackets are added only when the value is read.
        get { return Extensions.FormatMore("【", playerName, "】"); }
        set { playerName = value; }
    }

    public Dictionary<string, object> dic = new Dictionary<string, object>();


    public string Parameters
    {
        get { return Jsontext.WriteData(dic).ToString(); }
    }
}
