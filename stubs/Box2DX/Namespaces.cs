/*
 * Stand-in for Box2DX over Aether.Physics2D: Box2DX's Controllers, Joints and Dynamics.Contacts
 * namespaces, which the game imports but calls nothing from. Each holds one empty marker type so
 * that the namespace exists.
 */
namespace Box2DX.Controllers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Box2DX.Joints
{
    internal static class NamespaceMarker
    {
    }
}

namespace Box2DX.Dynamics.Contacts
{
    internal static class NamespaceMarker
    {
    }
}
