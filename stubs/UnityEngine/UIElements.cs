// Stand-in for the Unity engine: the scripts name this namespace in a using, which needs a type in it.
namespace UnityEngine.UIElements;

class Named { }
