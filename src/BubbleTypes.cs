/// <summary>
/// Declares bubble kinds with explicit integer codes that are not contiguous and do not follow
/// declaration order, for example PrisonBlue is 16 while PrisonCyan is 17, and Empty is -1.
/// </summary>
public enum BubbleTypes {
	Empty = -1,
	Cyan = 0,
	Yellow = 1,
	Red = 2,
	Green = 3,
	Orange = 4,
	Blue = 5,
	Pink = 6,
	PrisonCyan = 17,
	PrisonYellow = 22,
	PrisonRed = 21,
	PrisonGreen = 18,
	PrisonOrange = 19,
	PrisonBlue = 16,
	PrisonPink = 20,
	Steel = 15,
	SteelPrison = 13,
	ToxicCyan = 40,
	ToxicYellow = 41,
	ToxicRed = 42,
	ToxicGreen = 43,
	ToxicOrange = 44,
	ToxicBlue = 45,
	ToxicPink = 46,
	Snow = 9,
	SnowPrison = 8,
	SnowToxic = 7,
	SneakPeek = 25,
	Sludge = 26,
	Star = 27,
	Plus = 28,
	Doom = 29,
	StonePrison = 10,
	Stone = 11,
	Lightning = 12,
	Bats = 14,
	StoneBreaker = 37,
	Mathcing = 38,
	TNT = 39,
}
