// Stand-in for the glitch camera effect the game uses: keeps its type, draws nothing.
using UnityEngine;

public class GlitchImageEffect : MonoBehaviour
{
    public enum GlitchType { Type1, Type2 }
    public GlitchType type;
}
