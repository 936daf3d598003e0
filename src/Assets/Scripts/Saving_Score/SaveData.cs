using UnityEngine;
using System.IO;
using System.Xml;
using System.Text;
using System.Xml.Serialization;
 
/// <summary>
/// Keeps the high score as an XML file under persistentDataPath. myData is static, so every
/// instance shares the last loaded or saved value.
/// </summary>
public class SaveData : MonoBehaviour {
	private string _FileLocation, _FileName;
	
	private static Data myData;
	
	private string _data;
	private Vector3 VPosition;
	
	// Initial Set-up
	void Awake()
	{
		_FileLocation = Application.persistentDataPath;
		// Set in Awake so that MainMenu.Start, which runs after every Awake, can read the save.
		_FileName = "2x9v9812908j2.xml";
 
		// Create Data Class
		myData = new Data();
 
	}
	
	// Convert a UTF8 byte array to a string
	private string UTF8ByteArrayToString(byte[] characters)
	{
		
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}
	
	// Convert a string to a UTF8 byte array
	private byte[] StringToUTF8ByteArray(string pXmlString)
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
	
	// Convert object into an XML string
 
	private string SerializeObject(object pObject)
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(Data));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}
 
	// Convert XML String to an object
	private object DeserializeObject(string pXmlizedString)
	{
		XmlSerializer xs = new XmlSerializer(typeof(Data));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		XmlReaderSettings settings = new XmlReaderSettings();
		// Documents containing a DTD are rejected, and no external references are resolved.
		settings.DtdProcessing = DtdProcessing.Prohibit;
		settings.XmlResolver = null;
		return xs.Deserialize(XmlReader.Create(memoryStream, settings));
	}
	
	// Save as XML file to a folder. Uses _FileLocation and _FileName and string data to do so.
	void CreateXML()
	{
		Debug.Log(_FileLocation+"\\"+_FileName);
		
		StreamWriter writer;
		FileInfo t = new FileInfo(_FileLocation+"\\"+_FileName);
		if(!t.Exists)
		{
			Debug.Log("Created save!");
			// CreateText truncates an existing file, so both branches replace the whole save.
			writer = t.CreateText();
		}
		else
		{
			Debug.Log("Deleted and created save!");
			writer = t.CreateText();
		}
		writer.Write( _data );
		writer.Close();
	}
 
	// Load Save file.
	private bool LoadXML()
	{
		if(File.Exists(_FileLocation+"\\"+_FileName))
		{
			StreamReader reader = File.OpenText(_FileLocation+"\\"+_FileName);
			string info = reader.ReadToEnd();
			reader.Close();
			_data = info;
			return true;
		} else{
			return false;
		}
	}
 
	// Load the Games Data via XML
	public bool load() {

		if (LoadXML()) { 
			Debug.Log("Save Game: "+( _data.ToString()));
			// An empty file counts as no save. A malformed file throws from Deserialize, and this
			// method does not catch it.
			if( _data.ToString() != string.Empty)
			{
				myData = (Data)DeserializeObject( _data.ToString() ); 
				loadDataFromXML( myData );
				//load all of the data
				return true;
			}
		}
		
		return false;
	}
	
	//Deletes the previous save file.
	public bool deleteSaveFile(){
		if (File.Exists(_FileLocation+"\\"+_FileName)){
			File.Delete(_FileLocation+"\\"+_FileName);
			return true;
		}else{
			return false;
		}
	}
	
	//Load Score 
	public int loadHighScore(){
		if (LoadXML ()) {
			if (_data.ToString() != string.Empty){
				myData = (Data)DeserializeObject(_data.ToString());
				
				return myData.playerData.score;
			}
		}else{
			Debug.Log("Load XML Failed");
		}
		// Returned for a missing or empty file; callers clamp it to 0.
		return -1; //ie SaveData not found
	}
 
	// Assign Values from myData class to _player class
	private void loadDataFromXML( Data obj ) {
		Data.PData pd = obj.playerData;
		// Requires a Controls component on the same GameObject.
		Controls controls = GetComponent<Controls>();
		controls.score = pd.score;
	}
 
	// Save the Games Data via XML
	public void save(Controls obj ){
		myData = new Data( obj );
        _data = SerializeObject(myData);
        CreateXML();
	}
}
 
/// <summary>
/// PData is a struct, so playerData is never null and a new Data starts with score 0.
/// </summary>
public class Data {
	public PData playerData;
 
	public Data() { // Default Values
	
	}
 
	public Data(Controls _player) { // Assigns values from the player class. 
		playerData.score = _player.score;
	}
	
	 public struct PData {
		public int score;
	}
}
