/*
 * Pins a flat shadow just above the ground under parent_ each frame and shrinks it as the parent
 * rises. The shadow destroys itself once parent_ is gone or End is called.
 */
using UnityEngine;

public class huni_shadow : MonoBehaviour {
	public Transform parent_;
	private Vector3 scale_;

	// Use this for initialization
	private void Start () {
		scale_ = this.transform.localScale;
	}
	
	// Update is called once per frame
	private void Update () {
		if (parent_ == null) {
			Destroy(this.gameObject);
			return;
		}
		Vector3 pos = parent_.position;
		// At y 100, s is 0.5. At y 150 or higher it clamps to 0.25, and below ground it clamps to
		// 1, before the ×75 stretch.
		float s = 1.0f - pos.y /200.0f;
		if (s > 1.0f) {
			s = 1.0f;
		}
		if (s < 0.25f) {
			s = 0.25f;
		}
		s *= 75.0f;

		pos.y = 0.1f;
		this.transform.position = pos;
		this.transform.localScale = new Vector3 (scale_.x * s, 1.0f, scale_.y * s) ;
	}

	public void End(){
		Destroy(this.gameObject);
	}
}
