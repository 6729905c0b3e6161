// Stand-in for Realistic Car Controller's car component: only whether the player may drive.
public class RCCCarControllerV2 : UnityEngine.MonoBehaviour {
	public bool canControl = true;
}
