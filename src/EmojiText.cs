/*
 * Value type holding position, size, frame count, key, name and length for one emoji.
 */
using UnityEngine;

//表情数据信息
public struct EmojiText
{
    public float x;
    public float y;
    public float size;
    public int frames;
    public int key;
    public string name;
    public int len;
}
