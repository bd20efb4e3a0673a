/*
 * Extension helpers that find child objects and components by path, and set one axis of a
 * transform's local position or rotation while keeping the other axes.
 */
using UnityEngine;

public static class ExtendFun
{
	/// <summary>
	/// 寻找游戏物体
	/// </summary>
	/// <param name="obj"></param>
	/// <param name="path"></param>
	/// <returns></returns>
	public static GameObject FindChild(this GameObject obj, string path)
	{
		// path is slash-separated and relative to obj's transform. The child must exist, because
		// its gameObject is read at once.
		return obj.transform.Find(path).gameObject;
	}
	/// <summary>
	/// 寻找组件
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="obj"></param>
	/// <param name="path"></param>
	/// <returns></returns>
	public static T GetChildComponent<T>(this GameObject obj, string path)
	{
		return FindChild(obj, path).GetComponent<T>();
	}

	/// <summary>
	/// 初始化缩放
	/// </summary>
	/// <param name="obj"></param>
	public static void InitScale(this GameObject obj)
	{
		obj.transform.localScale = Vector3.one;
	}
	
	public static void SetLocalPosX(this Transform trans, float posX)
	{
		// Rebuilds localPosition with only x replaced, because one component of a transform's
		// Vector3 property cannot be assigned on its own.
		trans.localPosition = new Vector3(posX,trans.localPosition.y,trans.localPosition.z);
	}
	
	public static void SetLocalPosY(this Transform trans, float posY)
	{
		trans.localPosition = new Vector3(trans.localPosition.x,posY,trans.localPosition.z);
	}
	
	public static void SetRotationY(this Transform trans, float rotY)
	{
		// Reads the current local rotation back as Euler angles, so x and z come from that
		// decomposition. These can differ from the angles first set for the same orientation.
		trans.localRotation = Quaternion.Euler(trans.localRotation.eulerAngles.x,rotY,trans.localRotation.eulerAngles.z);
	}
	
	public static void SetRotationZ(this Transform trans, float rotZ)
	{
		trans.localRotation = Quaternion.Euler(trans.localRotation.eulerAngles.x,trans.localRotation.eulerAngles.y,rotZ);
	}

}
