/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



namespace CyreLor {
	public class AutoCapturer : MonoBehaviour {
		
	}
}
