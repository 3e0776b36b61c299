// Stand-in for the host program's library, which cannot be had here: it holds only the interface
// that CameraConfiguration implements. Nothing calls a member through it, so it has none.
namespace WatcherCommons.Interfaces
{
	public interface ICameraSetupManager
	{
	}
}
