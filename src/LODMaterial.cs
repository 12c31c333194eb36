using UnityEngine;

public class LODMaterial : MonoBehaviour
{
	// One material for each quality level.
	public Material[] materials;

	public void Check ()
	{
		GetComponent<Renderer> ().material = materials [QualitySettings.GetQualityLevel ()];
	}
}
