/*
 * Shows the arrow only on frames where ReqDraw was called before this LateUpdate. Each LateUpdate
 * moves the object to the requested position and clears the request, so callers must call ReqDraw
 * every frame to keep the arrow visible.
 */
using UnityEngine;

public class arrow_move_tgt : MonoBehaviour
{
	/// <summary>
	/// The request is static and shared by every instance; the first LateUpdate to run consumes it.
	/// </summary>
	private static bool reqflag_ = false;

	private static Vector3 position_;
	
	public static void ReqDraw( Vector3 pos )
	{
		position_ = pos;
		reqflag_ = true;
	}
	
	private void setVisible(bool flag){
		Renderer[] render = gameObject.GetComponentsInChildren<Renderer>();
		foreach( Renderer r in render ) {
			r.enabled = flag;
		}
	}
	
	void Start (){
		position_.Set( 0.0f, 0.0f, 0.0f );
	}
	
	void Update (){
	}
	void LateUpdate()
	{
		if( reqflag_ == true){
			setVisible(true);
			gameObject.GetComponent<Animation>().transform.position = position_;
			reqflag_=false;
		} else {
			setVisible(false);
		}
	}
	
	void FixedUpdate (){
	}
}
