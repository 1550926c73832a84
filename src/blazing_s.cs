/// <summary>
/// Scrolls the material texture sideways each fixed step; pause and play stop or resume that by
/// toggling enabled.
/// </summary>
[System.Serializable]
public class blazing_s : UnityEngine.MonoBehaviour {
    public virtual void Start() {
    }
    public virtual void FixedUpdate() => renderer.material.mainTextureOffset += new UnityEngine.Vector2(0.001f, 0);
    public virtual void pause() => enabled = false;
    public virtual void play() => enabled = true;
}
