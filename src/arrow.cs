using UnityEngine;


public class arrow : MonoBehaviour {
	public Transform target;
	private UsefulFunctions myfunction;
	// Use this for initialization
	void Start () {
		myfunction = QuestManager.Instance.gameObject.GetComponent<UsefulFunctions>();
	}
	
	// Update is called once per frame
	void Update () {
		// A destroyed target also tests false, so the helper is asked again each frame.
		if(target){
			transform.LookAt(target.position);
		}else{
			myfunction.SetArrowTarget();
		}
		
	}
	public void setTarget(Transform tgt){
		target = tgt;
	}
}
