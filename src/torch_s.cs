[System.Serializable]
public class torch_s : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject my_light;
    private int rel;
    private gg_s gg_s;
    private float brightness = 3;
    public virtual void Start() {
        my_light.light.range = 15;
        // Without a "gg" object the default brightness of 3 is kept, giving a much brighter torch.
        if (UnityEngine.GameObject.Find("gg") != null) {
            this.gg_s = UnityEngine.GameObject.Find("gg").GetComponent("gg_s") as gg_s;
            if (this.gg_s.curr_cemetery == 1) brightness = 0.5f;
            if (this.gg_s.curr_cemetery == 2) brightness = 0.9f;
            if (this.gg_s.curr_cemetery == 3) brightness = 0.5f;
        }
    }
    public virtual void FixedUpdate() {
        rel++;
        if (rel == 5) {
            rel = 0;
            // Refreshed every fifth fixed step, with an intensity between brightness and brightness + 0.2;
            // level 2 gives 0.9 to 1.1.
            my_light.light.intensity = brightness + UnityEngine.Random.value * 0.2f;
        }
    }
}
