namespace VAPIXProtocol
{
	/// <summary>
	/// The camera that CameraConfiguration sets up, and the sender of its OnFrameSizeChanged.
	/// </summary>
	public class VAPIXCamera
	{
	}
}
