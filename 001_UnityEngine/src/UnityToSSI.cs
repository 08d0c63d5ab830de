/*
 * Opens a YARP port connected over TCP to an SSI peek stream and lets callers read one number from
 * the reply to an empty request.
 */
using UnityEngine;
using YarpUnity;

public class UnityToSSI : MonoBehaviour
{
	private Port PeekPort;
	private System.Threading.Thread lThread;
	private float fakeSsi;
	
	// Use this for initialization
	void Start ()
	{
		Network.init();
		PeekPort = new Port();
		bool ok2 = PeekPort.open("/ce/peekStream/out");
		NetworkBase.connect("/ce/peekStream/out", "/ssi/peekStream/in", "tcp");
	}
	
	public float CallSsi(int bottleIndex){
		
		Bottle someBottle = new Bottle ();
		Bottle response = new Bottle ();
		// The two-argument write waits for the reply; bottleIndex must lie within the reply's
		// elements.
		PeekPort.write(someBottle, response);
		
		return (float)(response.get(bottleIndex).asDouble());
		
	}

	public float FakeCallSsi(float minRange, float maxRange){

		return UnityEngine.Random.Range(minRange,maxRange);

	}
	void OnDestroy ()
	{
		if (PeekPort != null) {
			PeekPort.close ();
		}
	
		
		Network.fini ();
	}
}
