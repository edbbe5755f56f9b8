/*
 * Gathers string keys for Resources prefab paths, data files, a snapshot file name and sound
 * effects, plus a colour palette, as constants and one static array.
 */
using UnityEngine;

public sealed class Res
{
	/// <summary>
	/// Paths are relative to a Resources folder and carry no file extension.
	/// </summary>
	public const string GAME_DOT="prefabs/dot";
	public const string GAME_BLOCK_SQUARE="prefabs/blockSquare";
	public const string GAME_BLOCK_CIRCLE="prefabs/blockCircle";
	public const string GAME_BLOCK_TRIANGLE="prefabs/blockTriangle";
	public const string GAME_BLOCK_PENTAGON="prefabs/blockPentagon";
	public const string GAME_PROP="prefabs/prop";
	public const string GAME_TEXT="prefabs/text";
	public const string GAME_PS_SQUARE="prefabs/psSquare";
	public const string GAME_PS_CIRCLE="prefabs/psCircle";
	public const string GAME_PS_TRIANGLE="prefabs/psTriangle";
	public const string GAME_PS_PENTAGON="prefabs/psPentagon";
	public const string GAME_PS_PROPS="prefabs/psProps";


	/// <summary>
	/// Eight colours, indices 0 to 7; the array is mutable and shared by every user.
	/// </summary>
	public static Color[] LevelColor = new Color[] { new Color (1f, 1f, 1f), new Color (1f, 0.90588236f, 0.09803922f), new Color (0.99607843f, 0.53333336f, 0.19607843f), new Color (0.5647059f, 0.8666667f, 0.2627451f), new Color (0.16862746f, 0.81960785f, 0.68235296f), new Color (0.11764706f, 0.5568628f, 0.9647059f), new Color (0.74509805f, 0.13333334f, 1f), new Color (1f, 0.13333334f, 0.4f) };

	//二进制数据
	public const string DATA_LOCALIZATION = "binaryData/localization";
	public const string DATA_DOTSKINS = "binaryData/dotskins";
	/// <summary>
	/// A file name with its extension, unlike the resource paths above.
	/// </summary>
	public const string SNAPSHOT_FILE="share.png";

	/// <summary>
	/// Sound keys are plain names without folders or extensions.
	/// </summary>
	public const string SFX_BTN="btn";
	public const string SFX_LEVEL_COMPLETE = "levelcomplete";
	public const string SFX_CAMERA = "camera";
	public const string SFX_SCORE = "sfx_score";
	public const string SFX_EXTRABALL = "sfx_extraball";
	public const string SFX_SHOOT = "sfx_shoot";
	public const string SFX_DOUBLESIZE = "sfx_doublesize";
	public const string SFX_DOT_DEFAULT = "sfx_dot_default";
	public const string SFX_LEVELUP = "sfx_levelup";
	public const string SFX_BALLUP = "sfx_ballup";
	public const string SFX_WAITBALLGONE = "sfx_waitballgone";
	public const string SFX_COUNTDOWN = "sfx_countdown";
}
