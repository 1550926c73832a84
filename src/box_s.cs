/// <summary>
/// Does nothing per frame; pause and play only switch the component's enabled flag.
/// </summary>
[System.Serializable]
public class box_s : UnityEngine.MonoBehaviour {
    public virtual void Start() {
    }
    public virtual void Update() {
    }
    public virtual void pause() => enabled = false;
    public virtual void play() => enabled = true;
}
