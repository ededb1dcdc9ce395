namespace UnityEngine.Networking { internal class Placeholder { } }
