/*
 * Holds a named, versioned set of named byte blobs, read from and written to one binary layout: a
 * UTF name, an int version, a short entry count, then each entry's UTF name and bytes. Entries
 * keep their order in a list and are looked up by name through a parallel hashtable, which AddFile
 * and RemoveFile keep in step.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class PackageFile {
	public string name;
	public int version;

	protected ArrayList files;
	protected Hashtable fileMap;

	public PackageFile() {
		this.files = new ArrayList();
		this.fileMap = new Hashtable();
	}

    public void Load(string f)
    {
        Load(File.ReadAllBytes(f));
    }

    public void Load(byte[] data)
    {
        MemoryStream ms = new MemoryStream(data); 
        Load(ms);
        ms.Close();
    }

	/// <summary>
	/// Previous contents are cleared first; if two entries share a name, both stay in the list but
	/// the map points at the later one.
	/// </summary>
	public void Load(MemoryStream input) {
		files.Clear();
		fileMap.Clear();

		MyBinaryReader br = new MyBinaryReader(input);
		name = br.readUTF();
		version = br.readInt();
		int c = br.readShort();
		for(int i = 0; i < c; i++) {
			PackageFileItem item = new PackageFileItem();
			item.name = br.readUTF();
			byte[] data = br.readBytes();
			item.data = data;
			files.Add(item);
			fileMap[item.name] = item;
		}
		br.Close();
	}

	public void Save(string f)
	{
		Stream os = new FileStream(f, FileMode.Create);
		try {
			Save(os);
		} finally {
			os.Close ();
		}
	}

	public void Save(Stream os)
	{
		
		MyBinaryWriter bw = new MyBinaryWriter(os);
		if(name == null) {
			name = "null";
		}
		bw.WriteUTF(name);
		bw.WriteInt(version);
		int c = files.Count;
		// The count is written as a short, so it must fit in a 16-bit signed value for Load to
		// read it back.
		bw.WriteShort((short)c);
		for(int i = 0; i < c; i++) {
			PackageFileItem item = (PackageFileItem)files[i];
			bw.WriteUTF(item.name);
			bw.WriteBytes(item.data);
		}
		bw.Flush();
		bw.Close();
	}

	public PackageFileItem[] GetFiles() {
		PackageFileItem[] r = new PackageFileItem[files.Count];
		files.CopyTo(r);
		return r;
	}
	public int GetFileCount() {
		return files.Count;
	}
	public PackageFileItem GetFile(int index) {
		return (PackageFileItem)files[index];
	}

	public byte[] FindFile(string name) {
		PackageFileItem item = (PackageFileItem)fileMap[name];
		if(item == null) {
			return null;
		}
		return item.data;
	}

	/// <summary>
	/// An existing name keeps its position, and only its data is replaced.
	/// </summary>
	public void AddFile(string name, byte[] data) {
		if(fileMap.ContainsKey(name)) {
			((PackageFileItem)fileMap[name]).data = data;
		} else {
			PackageFileItem item = new PackageFileItem();
			item.name = name;
			item.data = data;
			files.Add(item);
			fileMap[name] = item;
		}
	}

	public void RemoveFile(int index) {
		PackageFileItem item = (PackageFileItem)files[index];
		files.RemoveAt(index);
		fileMap.Remove(item.name);
	}
}

public class PackageFileItem {
	public string name;
	public byte[] data;
}
