/*
 * Serializes EncryptedPlayerPrefs.keys with BinaryFormatter when the component wakes, and writes
 * the bytes as Base64 UTF-8 text to C:/key.dat, replacing any existing file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

public class SerialKey : MonoBehaviour {

	void Awake () {
		BinaryFormatter _formatter = new BinaryFormatter();
		MemoryStream _memStream = new MemoryStream();
		_formatter.Serialize(_memStream, EncryptedPlayerPrefs.keys);
		FileStream _fileStream = new FileStream("C:/key.dat", FileMode.Create);
		StreamWriter _writer = new StreamWriter(_fileStream, Encoding.UTF8);
		_writer.Write(Convert.ToBase64String(_memStream.GetBuffer()));
		_writer.Close();
	}
}
