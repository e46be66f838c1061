using UnityEngine;

public class BeachBall : MonoBehaviour {
	private float m_PeakY;

	// Use this for initialization
	void Start () {
		m_PeakY = transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {
		m_PeakY = Mathf.Max(m_PeakY, transform.position.y);
	}

	void OnCollisionEnter(Collision collision) {
		// The height of the last bounce (its highest point since the previous contact) decides
		// whether it has settled; below 0.1 units it is treated as resting.
		float dist = m_PeakY - transform.position.y;
		if(Mathf.Abs(dist)<0.1f) {
			// Zeroing bounciness keeps it at rest after it settles.
			GetComponent<Collider>().material.bounciness = 0.0f;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		m_PeakY = transform.position.y;
	}

	void OnCollisionExit(Collision collision) {
	}
}
