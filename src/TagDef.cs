/// <summary>
/// EditorOnly is Unity's built-in tag; objects carrying it are left out of player builds.
/// </summary>
public class TagDef
{
	/** 预制体，运行时自动create,GameManager 左侧 270 方块 */
	public const string TAG_EDITOR_ONLY = "EditorOnly";
	/** 预制体，运行时手动add */
	public const string TAG_DYNAMIC_ATTACH = "DynamicAttach";
}
