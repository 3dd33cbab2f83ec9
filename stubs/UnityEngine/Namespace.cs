// Unity engine stand-in: the UnityEngine namespace.
namespace UnityEngine { }
