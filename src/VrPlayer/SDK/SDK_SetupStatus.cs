/*
 * Adds nothing to SDK_Manager and inherits all of its behavior.
 */
namespace VrPlayer.SDK
{
    public class SDK_SetupStatus : SDK_Manager
    {
    }
}
