/// <summary>
/// Holds references to the splash logos and credit objects; DestroySelf removes this object and
/// everything under it in one call.
/// </summary>
public class UISplashScreen : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject BBR_Logo;
	public UnityEngine.GameObject CK_Logo;
	public UnityEngine.GameObject GRB1;
	public UnityEngine.GameObject GRB2;
	public UnityEngine.GameObject GRB3;
	public UnityEngine.GameObject CreatedBy;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public void DestroySelf()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
}
