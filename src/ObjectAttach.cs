/*
 * What an object or a character of the village is attached to: the character holding it (Owner),
 * its block (currentBlock, set by NightByBlocks.AddObject), the storage it lies in (Storage, set
 * by Rangement.TriggerBack), the room that lights it (Room, set by LightDetector) and, for a
 * character, the furniture it is using (pFurniture, set by CharacterInteraction).
 * When the player takes the object (the press of its Press/ReleaseGesture pair, or else the start
 * of its pan, as OrderMe counts a drag) it is released from its storage and from the character
 * holding it. VegetableElasticDrag switches this component off while a vegetable is still planted.
 */
using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;

public class ObjectAttach : MonoBehaviour
{
	[HideInInspector]
	public CharacterAnimationManager Owner;
	[HideInInspector]
	public NightByBlocks currentBlock;
	[HideInInspector]
	public CharacterInteraction pFurniture;
	[HideInInspector]
	public Rangement Storage;
	[HideInInspector]
	public LightDetector Room;

	private bool isDraging;
	public bool IsDraging
	{
		get { return isDraging; }
		set { isDraging = value; }
	}

	/// <summary>
	/// Same gesture pair as OrderMe, so both agree on when a drag starts and ends; OnDisable
	/// detaches that same pair.
	/// </summary>
	void OnEnable()
	{
		if (GetComponent<PressGesture>() != null && GetComponent<ReleaseGesture>() != null) {
			GetComponent<PressGesture>().Pressed += DragStart;
			GetComponent<ReleaseGesture>().Released += DragEnd;
		} else if (GetComponent<PanGesture>() != null) {
			GetComponent<PanGesture>().PanStarted += DragStart;
			GetComponent<PanGesture>().PanCompleted += DragEnd;
		} else if (GetComponent<SimplePanGesture>() != null) {
			GetComponent<SimplePanGesture>().PanStarted += DragStart;
			GetComponent<SimplePanGesture>().PanCompleted += DragEnd;
		}
	}

	void OnDisable()
	{
		if (GetComponent<PressGesture>() != null && GetComponent<ReleaseGesture>() != null) {
			GetComponent<PressGesture>().Pressed -= DragStart;
			GetComponent<ReleaseGesture>().Released -= DragEnd;
		} else if (GetComponent<PanGesture>() != null) {
			GetComponent<PanGesture>().PanStarted -= DragStart;
			GetComponent<PanGesture>().PanCompleted -= DragEnd;
		} else if (GetComponent<SimplePanGesture>() != null) {
			GetComponent<SimplePanGesture>().PanStarted -= DragStart;
			GetComponent<SimplePanGesture>().PanCompleted -= DragEnd;
		}
	}

	void DragStart(object sender, System.EventArgs e)
	{
		isDraging = true;

		//On le sort du rangement
		if (Storage != null)
		{
			Storage.Release(gameObject);
			Storage = null;
		}

		//On le reprend au personnage qui le porte : un costume est sur sa tête, le reste dans ses mains.
		// Either call drops the item back into its block and clears Owner.
		if (Owner != null)
		{
			if (tag.Contains("Costume"))
				Owner.EquipHat(null);
			else
				Owner.EquipStuff(null);
		}
	}

	void DragEnd(object sender, System.EventArgs e)
	{
		isDraging = false;
	}

	/// <summary>
	/// Called by inside_outsideDetector when this leaves the house; isObject is true for an object
	/// and false for a character, and both leave alike. The room gives back the day colour, then
	/// the block gives the colour of the hour outside.
	/// </summary>
	public void RoomRelease(bool isObject)
	{
		if (Room != null)
		{
			Room.Release(gameObject);
			Room = null;
		}
		if (currentBlock != null)
			currentBlock.AddObject(gameObject);
	}
}
