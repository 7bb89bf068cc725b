/*
 * Saves one snapshot of game progress from the scene to an XML file under persistentDataPath, and
 * loads it back by writing the stored values onto scene components. SaveGame reads GameManager on
 * this object and other objects found by tag or name into one PlayerStatsStruct. SerializeObject
 * turns the list into XML text held in _data, and CreateXML then writes that text to the file.
 * LoadGame runs LoadXML, which reads the file, parses it through DeserializeObject and pushes each
 * record back onto the same components. Both paths log exceptions instead of throwing them.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

public class GameSaveLoad : MonoBehaviour 
{
	/// <summary>
	/// Set again in Start, CreateXML and LoadXML, so saving and loading use the same path even if
	/// they run before Start.
	/// </summary>
	string _FileLocation;
	string _FileName;
	
	/// <summary>
	/// SaveGame fills this before calling CreateXML, which only writes whatever this field holds,
	/// so that order matters.
	/// </summary>
	string _data = string.Empty; 
	
	/// <summary>
	/// Created in Awake so it is never null, and replaced by each save (one record) and each load
	/// (the parsed file).
	/// </summary>
	List<SaveStructure.PlayerStatsStruct> _GameItems;
	
	/// <summary>
	/// These flags skip a call made while one is already running; finally clears them so a failed
	/// attempt does not block later ones.
	/// </summary>
	bool isSaving;
	bool isLoading;

	void Awake()
	{
		_GameItems = new List<SaveStructure.PlayerStatsStruct>();
	}

	void Start()
	{
		_FileLocation = Application.persistentDataPath + "/";
		_FileName = "SaveData.xml";
	}

	void Update()
	{

	}

	/* LOAD GAME
	 * Called to load all the game save files
	 */ 
	public void LoadGame()
	{	
		if(!isLoading)
		{	

			try
			{	
				isLoading = true;
				LoadXML();
				Debug.Log("Data loaded");
			}
			catch(Exception e)
			{
				// The error is only logged, so callers cannot tell that loading failed.
				Debug.LogError(e.ToString());
			}
			finally
			{
				isLoading = false;
			}
		}
	}//END void LoadGame()

	/* SAVE GAME
 	 * Called to save all the game save files
	 */ 
	public void SaveGame()
	{
		if(!isSaving)
		{
			try
			{
				isSaving = true;
				// A new list each time makes every save file hold exactly one record.
				_GameItems = new List<SaveStructure.PlayerStatsStruct>();

				SaveStructure.PlayerStatsStruct tmpPlayerStatsStruct = new SaveStructure.PlayerStatsStruct();
				
				// Joins the object name and instance id, so an object named Core with id 42 gives
				// "Core_42".
				tmpPlayerStatsStruct.ID = this.gameObject.name + "_" + this.gameObject.GetInstanceID();
				tmpPlayerStatsStruct.Name = this.gameObject.name;
				tmpPlayerStatsStruct.Score = this.gameObject.GetComponent<GameManager>().Score;
				tmpPlayerStatsStruct.Level = this.gameObject.GetComponent<GameManager>().Level;
				tmpPlayerStatsStruct.CityHealth = this.gameObject.GetComponent<GameManager>().CityHealth;

				// If no object has this tag, the lookup returns null and the exception lands in
				// the catch below, so no file is written.
				tmpPlayerStatsStruct.MeteorCountModifier = GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().MeteorCountModifier;
				// Each pass overwrites the same two fields, so the record keeps the levels of the
				// last station found.
				foreach(GameObject launcher in GameObject.FindGameObjectsWithTag("MissileStation"))
				{
					tmpPlayerStatsStruct.StationUpgradeLevel = launcher.GetComponent<MissileStationStats>().HealthUpgradeLevel;
					tmpPlayerStatsStruct.MissileCountUpgradeLevel = launcher.GetComponent<MissileStationStats>().MissileUpgradeLevel;
				}
				// Stations and upgrade buttons are found by exact object name; a renamed object
				// stops the save the same way a missing tag does.
				tmpPlayerStatsStruct.LeftStationAlive = GameObject.Find("MissileStationLeft").GetComponent<MissileStationStats>().Alive;
				tmpPlayerStatsStruct.CenterStationAlive = GameObject.Find("MissileStationCentre").GetComponent<MissileStationStats>().Alive;
				tmpPlayerStatsStruct.RightStationAlive = GameObject.Find("MissileStationRight").GetComponent<MissileStationStats>().Alive;
				
				tmpPlayerStatsStruct.MLU1 = GameObject.Find("MLvl1").GetComponent<UpgradeActivated>().UpgradeMade;
				tmpPlayerStatsStruct.MLU2 = GameObject.Find("MLvl2").GetComponent<UpgradeActivated>().UpgradeMade;
				tmpPlayerStatsStruct.MLU3 = GameObject.Find("MLvl3").GetComponent<UpgradeActivated>().UpgradeMade;
				tmpPlayerStatsStruct.MLU4 = GameObject.Find("MLvl4").GetComponent<UpgradeActivated>().UpgradeMade;
				tmpPlayerStatsStruct.SLU1 = GameObject.Find("SLvl1").GetComponent<UpgradeActivated>().UpgradeMade;
				tmpPlayerStatsStruct.SLU2 = GameObject.Find("SLvl2").GetComponent<UpgradeActivated>().UpgradeMade;
				tmpPlayerStatsStruct.SLU3 = GameObject.Find("SLvl3").GetComponent<UpgradeActivated>().UpgradeMade;
				tmpPlayerStatsStruct.SLU4 = GameObject.Find("SLvl4").GetComponent<UpgradeActivated>().UpgradeMade;
				
				_GameItems.Add(tmpPlayerStatsStruct);
				
				// Serialization happens before the file is touched, so a failure here leaves the
				// previous save file as it was.
				_data = SerializeObject(_GameItems);
				
				CreateXML();
				
				Debug.Log("Data Saved");
			}
			catch(Exception e)
			{
				Debug.LogError(e.ToString());
			}
			finally
			{
				isSaving = false;
			}
		}
	}//END void SaveGame()

	/* UTF8 BYTE CONVERTION
	 * Converts a UTF8 byte array into a string
	 */
	private string UTF8ByteArrayToString(byte[] characters) 
	{      
		UTF8Encoding encoding = new UTF8Encoding();        
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}//END string UTF8ByteArrayToString(byte[] characters) 
	
	/* STRING TO UTF8 BYTE
	 * Converts a string into a UTF8 byte array
	 */
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}//END byte[] StringToUTF8ByteArray(string pXmlString)

	/* SERIALIZE OBJECT
	 * Used to serialize an object into xml format
	 */
	private string SerializeObject(object pObject) 
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		// The serializer is always built for the list type, so any other object passed in makes
		// Serialize throw.
		XmlSerializer xs = new XmlSerializer(typeof(List<SaveStructure.PlayerStatsStruct>));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}//END string SerializeObject(object pObject) 

	/* DESERIALIZE OBJECT
	 * Used to deserialize an xml file into an object
	 */
	private object DeserializeObject(string pXmlizedString) 
	{
		XmlSerializer xs = new XmlSerializer(typeof(List<SaveStructure.PlayerStatsStruct>));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		// With no resolver, references to external resources in the file are not fetched while it
		// is parsed.
		readerSettings.XmlResolver = null;
		XmlReader xmlReader = XmlReader.Create(memoryStream, readerSettings);
		return xs.Deserialize(xmlReader);
	}//END object DeserializeObject(string pXmlizedString) 

	/* CREATE XML
	 * Creates an xml file then writes it in a determined directory
	 */
	void CreateXML() 
	{
		_FileLocation = Application.persistentDataPath + "/"; //Computers
		_FileName = "SaveData.xml";
		
		StreamWriter writer;
		FileInfo t = new FileInfo(_FileLocation +"/"+ _FileName);
		// Both branches call CreateText, which creates a missing file and empties an existing one,
		// so every save replaces the whole file.
		if(!t.Exists)
		{
			writer = t.CreateText();
		}
		else
		{
			writer = t.CreateText();
		}
		writer.Write(_data);
		// Closing flushes the buffered text to disk; without it the file could be left empty or
		// incomplete.
		writer.Close();
		
		Debug.Log("File written.");
		
	}//END void CreateXML() 
	
	/* LOAD XML
	 * Load a given xml file from the determined directory
	 */
	void LoadXML()
	{
		_FileLocation = Application.persistentDataPath + "/"; //Computers
		_FileName = "SaveData.xml";
		
		// A missing file only logs a message, so LoadGame still reports that data was loaded.
		if(File.Exists(_FileLocation+"/"+_FileName))
		{
			StreamReader r = File.OpenText(_FileLocation+"/"+_FileName);
			
			string _info = r.ReadToEnd();
			
			r.Close();
			
			// An empty file is skipped and every component keeps its current values.
			if(_info != string.Empty)
			{
				_GameItems = (List<SaveStructure.PlayerStatsStruct>)DeserializeObject(_info);
				
				// Records are applied in order, so if the file held several, the last one would
				// win.
				for (int i = 0; i < _GameItems.Count; i++) 
				{
					this.gameObject.GetComponent<GameManager>().Score = _GameItems[i].Score;
					this.gameObject.GetComponent<GameManager>().Level = _GameItems[i].Level;
					this.gameObject.GetComponent<GameManager>().CityHealth = _GameItems[i].CityHealth;
					GameObject.FindGameObjectWithTag("MeteorSpawner").GetComponent<MeteorSpawner>().MeteorCountModifier = _GameItems[i].MeteorCountModifier;

					foreach(GameObject launcher in GameObject.FindGameObjectsWithTag("MissileStation"))
					{
						// Every station gets the same levels, and these setters also reset the
						// station's Health and missile count; values other than 10, 20, 30, 40 or
						// 50 fall back to 10.
						launcher.GetComponent<MissileStationStats>().HealthUpgradeLevel = _GameItems[i].StationUpgradeLevel;
						launcher.GetComponent<MissileStationStats>().MissileUpgradeLevel = _GameItems[i].MissileCountUpgradeLevel;
					}
					GameObject.Find("MissileStationLeft").GetComponent<MissileStationStats>().Alive = _GameItems[i].LeftStationAlive;
					GameObject.Find("MissileStationCentre").GetComponent<MissileStationStats>().Alive = _GameItems[i].CenterStationAlive;
					GameObject.Find("MissileStationRight").GetComponent<MissileStationStats>().Alive = _GameItems[i].RightStationAlive;

					GameObject.Find("MLvl1").GetComponent<UpgradeActivated>().UpgradeMade = _GameItems[i].MLU1;
					GameObject.Find("MLvl2").GetComponent<UpgradeActivated>().UpgradeMade = _GameItems[i].MLU2;
					GameObject.Find("MLvl3").GetComponent<UpgradeActivated>().UpgradeMade = _GameItems[i].MLU3;
					GameObject.Find("MLvl4").GetComponent<UpgradeActivated>().UpgradeMade = _GameItems[i].MLU4;
					GameObject.Find("SLvl1").GetComponent<UpgradeActivated>().UpgradeMade = _GameItems[i].SLU1;
					GameObject.Find("SLvl2").GetComponent<UpgradeActivated>().UpgradeMade = _GameItems[i].SLU2;
					GameObject.Find("SLvl3").GetComponent<UpgradeActivated>().UpgradeMade = _GameItems[i].SLU3;
					GameObject.Find("SLvl4").GetComponent<UpgradeActivated>().UpgradeMade = _GameItems[i].SLU4;

				}
				Debug.Log("File Read with item count: " + _GameItems.Count);
			}
		}
		else
			Debug.Log("Files does not exist: " + _FileLocation +"/"+ _FileName);
	}//END void LoadXML()
}//END class GameSaveLoad
