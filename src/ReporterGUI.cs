using UnityEngine;

///Attach it at Reporter to make GUI work!
public class ReporterGUI : MonoBehaviour {
	
	private Reporter reporter;
	
	public ReporterGUI()
	{
	}
	
	void Awake()
	{
		// Needs a Reporter on this same object; without one, OnGUI throws every frame.
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	void OnGUI()
	{
		reporter.OnGUIDraw();
	}
}
