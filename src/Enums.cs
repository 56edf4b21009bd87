/*
 * Names the game matches against its objects. The item enums are compared with the item object's
 * name (FindValue or ToString), so each member is spelt like the object it stands for; 0 is
 * "none", which the animator reads as nothing worn, held or played. Floor is matched against the
 * floor collider's tag, then its layer name.
 */

//Ce que les personnages mangent (CharacterPersonnality.foodLike / foodDislike)
public enum Food
{
	None = 0,
	Apple,
	Banana,
	Carrot,
	Tomato,
	Salad,
	Pumpkin,
	Corn,
	Popcorn,
	Egg,
	FriedEgg,
	Poulet,
	PouletFrie,
	Fish,
	Cheese,
	Bread,
	Cake,
	Milk,
	IceCream
}

//Costumes : CostumeID of the animator
public enum Hat
{
	None = 0,
	Cap,
	Crown,
	PirateHat,
	WizardHat,
	CowboyHat,
	ChefHat,
	Helmet,
	Beanie
}

//InstrumentID of the animator
public enum MusicalInstrument
{
	None = 0,
	Guitar,
	Drum,
	Trumpet,
	Flute,
	Violin,
	Xylophone,
	Maracas,
	Tambourine
}

//ToolID of the animator
public enum Tools
{
	None = 0,
	Umbrella,
	Broom,
	Shovel,
	WateringCan,
	Rake,
	Hammer,
	Brush
}

/// <summary>
/// FloorType of the animator. Default and the layer names match by layer (HouseInside is the
/// floor inside the house, 1), Water and Mud by tag; Bathroom (5) is forced by a
/// CharacterAnimationArea.
/// </summary>
public enum Floor
{
	Default = 0,
	HouseInside = 1,
	Grass = 2,
	Mud = 3,
	Water = 4,
	Bathroom = 5,
	HouseOutside = 6
}

//Les personnages du village
public enum Echaracter
{
	Pango,
	Lapin,
	Renard,
	Ecureuil,
	Cochon
}
