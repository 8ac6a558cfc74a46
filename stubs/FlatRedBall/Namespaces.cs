// Namespaces of the FlatRedBall engine that the game imports and uses nothing from. A namespace
// reaches another assembly only through a type in it, so each holds one internal marker.
namespace FlatRedBall.AI.Pathfinding { internal static class Namespace { } }
namespace FlatRedBall.Audio { internal static class Namespace { } }
namespace FlatRedBall.Graphics.Model { internal static class Namespace { } }
namespace FlatRedBall.Gui { internal static class Namespace { } }
namespace FlatRedBall.IO { internal static class Namespace { } }
namespace FlatRedBall.Math.Collision { internal static class Namespace { } }
namespace FlatRedBall.Screens { internal static class Namespace { } }
namespace FlatRedBall.Utilities { internal static class Namespace { } }
