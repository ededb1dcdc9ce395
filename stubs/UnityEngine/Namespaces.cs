// Stand-ins for engine namespaces that the game only names in a `using`: each holds one plain type
// so that the namespace exists.
namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Windows.Speech
{
    public class KeywordRecognizer { }
}
