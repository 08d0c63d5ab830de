/*
 * Lets an OSC tablet control spatial audio: Start opens an OSC server named tablet on port 8000,
 * and each frame Update reads the newest received packet and acts on its address. Toggle addresses
 * choose the hemisphere or switch all five region sound sources of that hemisphere on or off, and
 * fader addresses set one source's volume. The chosen hemisphere is kept between packets, so it
 * applies to every later toggle or fader message until changed.
 */
using UnityEngine;






public class SpatialSonification : MonoBehaviour {

	private AudioSource al;
	private string tmp = "";
	/// <summary>
	/// Index of the last packet handled; -1 so the first packet at index 0 counts as new.
	/// </summary>
	private int packetIndexTmp = -1;


	private string hemisphere = "left";

	// Use this for initialization
	void Start () {
		OSCHandler.Instance.Init();
		OSCHandler.Instance.CreateServer ("tablet", 8000);
	}
	
	// Update is called once per frame
	void Update () {


		//OSC
		OSCHandler.Instance.UpdateLogs();

		ServerLog logTmp;
		logTmp=OSCHandler.Instance.Servers["tablet"];

		if ( logTmp.log.Count>0)
		{
			int newestPcIndex;
			ServerLog packetTmp = OSCHandler.Instance.Servers["tablet"];
			newestPcIndex=packetTmp.packets.Count - 1;
			// Only the newest packet is read; packets that arrived before it since the last frame
			// are skipped.
			if(newestPcIndex!=packetIndexTmp)
			{
				packetTmp=OSCHandler.Instance.Servers["tablet"];
				string myAddress = packetTmp.packets[newestPcIndex].Address;

				// The first argument as text; the on/off toggle compares it to "1", faders parse
				// it as a float.
				string myValue = OSCHandler.Instance.Servers["tablet"].packets[newestPcIndex].Data[0].ToString();
				Debug.Log("index: " + myAddress+" value: "+ myValue);

				if(myAddress == "/audio/toggle2")
				{
					hemisphere = "left";
					Debug.Log("" + hemisphere);	
				}

				if(myAddress == "/audio/toggle3")
				{
					hemisphere = "right";
					Debug.Log("" + hemisphere);	
				}

				if(myAddress == "/audio/toggle1")
				{
					Debug.Log("sliders");
					
					// Any value other than "1" stops the sources.
					if (myValue == "1")
					{							
						Debug.Log("on");
						GameObject.Find("frontal_"+hemisphere+"_area").GetComponent<AudioSource>().Play();
						GameObject.Find("temporal_"+hemisphere+"_area").GetComponent<AudioSource>().Play();
						GameObject.Find("parietal_"+hemisphere+"_area").GetComponent<AudioSource>().Play();
						GameObject.Find("occipital_"+hemisphere+"_area").GetComponent<AudioSource>().Play();
						GameObject.Find("cingulate_"+hemisphere+"_area").GetComponent<AudioSource>().Play();
						
					}
					else
					{
						Debug.Log("off");
						GameObject.Find("frontal_"+hemisphere+"_area").GetComponent<AudioSource>().Stop();
						GameObject.Find("temporal_"+hemisphere+"_area").GetComponent<AudioSource>().Stop();
						GameObject.Find("parietal_"+hemisphere+"_area").GetComponent<AudioSource>().Stop();
						GameObject.Find("occipital_"+hemisphere+"_area").GetComponent<AudioSource>().Stop();
						GameObject.Find("cingulate_"+hemisphere+"_area").GetComponent<AudioSource>().Stop();
					}
					
				}
				
				// Objects are looked up by name each time, e.g. fader2 with the right hemisphere
				// sets temporal_right_area.
				switch (myAddress) 
				{
				case "/audio/fader1":
					Debug.Log("frontal_"+hemisphere+"_area");
					GameObject.Find("frontal_"+hemisphere+"_area").GetComponent<AudioSource>().volume = float.Parse(myValue);
					break;
				case "/audio/fader2":
					Debug.Log("temporal_"+hemisphere+"_area");
					GameObject.Find("temporal_"+hemisphere+"_area").GetComponent<AudioSource>().volume = float.Parse(myValue);
					break;
				case "/audio/fader3":
					Debug.Log("parietal_"+hemisphere+"_area");
					GameObject.Find("parietal_"+hemisphere+"_area").GetComponent<AudioSource>().volume = float.Parse(myValue);
					break;
				case "/audio/fader4":
					Debug.Log("occipital_"+hemisphere+"_area");
					GameObject.Find("occipital_"+hemisphere+"_area").GetComponent<AudioSource>().volume = float.Parse(myValue);
					break;
				case "/audio/fader5":
					Debug.Log("cingulate_"+hemisphere+"_area");
					GameObject.Find("cingulate_"+hemisphere+"_area").GetComponent<AudioSource>().volume = float.Parse(myValue);
					break;
				}
				// Recorded only after handling, so an exception above leaves the packet to be
				// retried next frame.
				packetIndexTmp=newestPcIndex;
			}
			

		}//end log.count if

	}//end update
}
