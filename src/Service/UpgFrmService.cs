/*
 * Declares an empty internal UpgFrmService class with no members.
 */
namespace MiniDtu_Pro.Service
{
    class UpgFrmService
    {
    }
}
