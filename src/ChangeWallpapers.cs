/*
 * Cycles the target's material through a list on each touch, playing a sound and keeping the
 * current color.
 */
using UnityEngine;

public class ChangeWallpapers : Touchable
{
	[SerializeField]private Material [] materialslist;
	[SerializeField]private GameObject Target;
	[SerializeField]private AudioClip clip;
	
	private Renderer pRenderer;	
	
	private int index = 0;
	
	void Start ()
	{
		if(Target == null)
			Target = gameObject;
		
		pRenderer = Target.renderer;
		// Start needs a non-empty list.
		pRenderer.material = materialslist[index];
	}
	
	public override void OnTouch()
	{
		if(clip != null)
			AudioSource.PlayClipAtPoint(clip,transform.position);
		else
			Debug.LogError("No clip on wallpaper " + name);
		
		Color c = pRenderer.material.color;
		
		// Wraps around: with three materials, index 2 goes to 0.
		index = ++index % materialslist.Length;
		pRenderer.material = materialslist[index];
		pRenderer.material.color = c;
	}
}
