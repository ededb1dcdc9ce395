using UnityEngine;

public class scriptHueShift : MonoBehaviour {
    private Renderer ren;
    public float speed = 1;

    // Use this for initialization
    void Start() {
        ren = GetComponent<Renderer>();
        
    }

    // Update is called once per frame
    void Update() {
        // Hue bounces 0→1→0 over 2/speed seconds at full saturation and brightness.
        ren.material.SetColor("_Color", HSBColor.ToColor(new HSBColor(Mathf.PingPong(Time.time * speed, 1), 1, 1)));
    }
}
