using UnityEngine;
using System.IO;
using System;

public class CsaLogs : MonoBehaviour {

	//List of information to be stored in the entire session
	private int counter = 0;
		
	///Files used to store the API-related logs (events and position)
	private StreamWriter logFile;

	//Name of the file
	string header;
	string date;										
	//Name of the folder
	string folderPath;
	/// <summary>
	/// Unused by the shown code.
	/// </summary>
	int interval = 10;
	//Use this for initialization
	void Start () {		
        header = string.Empty;
        date = DateTime.Now.ToString("MM_dd_HH_mm");
	// Each session gets a folder named by month, day, hour and minute, so two runs within the same
	// minute share it.
	folderPath = "./logs//" + date + "/";
    
    	if(!Directory.Exists (folderPath)) {
       	    DirectoryInfo di = Directory.CreateDirectory(folderPath);
		}
		
		// Log position
		var fileName = folderPath + name + ".csv";
		// Only one fallback name exists; a third run in the same minute appends to the "(2)" file
		// because the writer opens in append mode.
		if(File.Exists( fileName ))
		{
		    fileName = folderPath + name + "(2).csv";
       	}
		logFile = new StreamWriter(fileName, true);
		header = "TimeSinceStart;CurrentNode,OptimalPath;(SelectionNode,OptimalPath)x3;ExplorationTime;isCorrect";
		logFile.WriteLine ("Timestamp;" + header);
    }
	public static void WriteSSIEntry(string msg){
		Debug.Log (msg);
	}
	
	public void WriteEventEntry(string msg)
	{
		// Each line starts with a wall-clock time of hour, minute, second and milliseconds,
		// separated by ';' like the header.
		logFile.WriteLine (DateTime.Now.ToString ("HHmmssfff") + ";"  + msg);
	}
    void OnApplicationQuit(){
		// Debug.Break pauses the editor before the log is flushed and closed.
		Debug.Break ();
		Close ();
	}
	public void Close()
	{
		if(logFile!=null){logFile.Close();}
	}
}
