/// <summary>
/// Camera kinds, numbered from 1, with MAIN as 1 and MAP as 2.
/// </summary>
public enum CAMERA_TYPE
{
	MAIN = 1,
	MAP,
}
