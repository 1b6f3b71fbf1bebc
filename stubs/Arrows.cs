// Stand-in for a namespace that CameraShake.cs names in a using directive and does not use.
namespace Arrows { }
