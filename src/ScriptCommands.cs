/// <summary>
/// Holds the text keywords for script commands as public static string fields, each field holding
/// one lowercase keyword; the class has no methods, so any parsing or dispatch on these strings
/// happens elsewhere.
/// </summary>
public static class ScriptCommands {
	/// <summary>
	/// These fields are static but neither const nor readonly, so an assignment anywhere replaces
	/// the keyword for every reader of the field.
	/// </summary>
	public static string wait = "wait";
	public static string sayblocked = "sayblocked";
	public static string saybg = "saybg";
	/// <summary>
	/// Keywords with a "blocked" suffix, such as walktoblocked beside walkto, are separate strings,
	/// so each form must be checked on its own.
	/// </summary>
	public static string walktoblocked = "walktoblocked";
	public static string walkto = "walkto";
	public static string pos = "pos";
	public static string rot = "rot";
	public static string moveto = "moveto";
	public static string poslerp = "poslerp";
	/// <summary>
	/// The numbered keywords poslerp2 and poslerp3 are distinct from poslerp and from each other.
	/// </summary>
	public static string poslerp2 = "poslerp2";
	public static string rotlerp = "rotlerp";
	public static string rotlerplocal = "rotlerplocal";
	public static string poslerp3 = "poslerp3";
	public static string scalelerp = "scalelerp";
	public static string walkstop = "walkstop";
	public static string dialogtree = "dialogtree";
	public static string roomchangepoint = "roomchangepoint";
	public static string dir = "dir";
	public static string forcedir = "forcedir";
	public static string forceani = "forceani";
	public static string forceanionceblocked = "forceanionceblocked";
	public static string setaniframe = "setaniframe";
	public static string setanispeed = "setanispeed";
	public static string setwalking = "setwalking";
	public static string settalking = "settalking";
	public static string setstopped = "setstopped";
	public static string setidle1 = "setidle1";
	public static string setidle2 = "setidle2";
	public static string fadeout = "fadeout";
	public static string safewalk = "safewalk";
	public static string safewalkblocked = "safewalkblocked";
	public static string addinvfirst = "addinvfirst";
	public static string addinvlast = "addinvlast";
	public static string removeinv = "removeinv";
	public static string enablecharshadow = "enablecharshadow";
	public static string forcemusic = "forcemusic";
	public static string setdispsprite = "setdispsprite";
	public static string showdispsprite = "showdispsrite";
	public static string infolog = "infolog";
	public static string sprrendenabled = "sprrendenabled";
	public static string spralpha = "spralpha";
	public static string dothing = "dothing";
	public static string roomxy = "roomxy";
	public static string partplay = "partplay";
	public static string partstop = "partstop";
	public static string screenshake = "screenshake";
	public static string actoralpha = "actoralpha";
	/// <summary>
	/// The field name is capitalised but the keyword is lowercase "twirl", like the rest.
	/// </summary>
	public static string Twirl = "twirl";
	public static string room = "room";
	/// <summary>
	/// Script text carries the value "fol1", not the field name FollowOne.
	/// </summary>
	public static string FollowOne = "fol1";
	public static string FollowTwo = "fol2";
	public static string lookatpos = "lookatpos";
	public static string playsfx = "playsfx";
	public static string gomusic = "gomusic";
	public static string newgame = "newgame";
	public static string loadgame = "loadgame";
	public static string quitgame = "quitgame";
	public static string achieve = "achieve";
	public static string sethotspotname = "sethotspotname";
	/// <summary>
	/// Every keyword here is unique, so no two fields share a value.
	/// </summary>
	public static string stopskip = "stopskip";
}
