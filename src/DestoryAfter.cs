/*
 * Each time the component is enabled, it registers a Tick callback that immediately destroys its
 * own GameObject if that object still exists.
 */
using UnityEngine;

/// <summary>
/// 等待某个持续时间后销毁物体，这里设置为5秒
/// </summary>
public class DestoryAfter : MonoBehaviour
{
	public void OnEnable()
	{
		Tick.AddCallback( () => {
			if (gameObject)
			{
				DestroyImmediate(gameObject);
			}
		}, 5.0f, 1 ,true);
	}
}
