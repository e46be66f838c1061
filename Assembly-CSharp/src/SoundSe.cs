public class SoundSe : UnityEngine.MonoBehaviour
{
	// Update is called once per frame
	public void	Update()
	{
		// Assumes an AudioSource is on the same GameObject; PlaySE adds one right after this
		// component.
		if( !gameObject.GetComponent< UnityEngine.AudioSource >().isPlaying )
		{
			Destroy( gameObject );
		}
	}
}
