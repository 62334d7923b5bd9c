// Stand-in for LeanTween, a tweening library no registry serves: only scale, which moves an
// object's localScale to a target over a time in seconds of scaled time, frame by frame.
using UnityEngine;

public class LTDescr : MonoBehaviour
{
    internal Vector3 from, to;
    internal float time, passed;

    void Update()
    {
        passed += Time.deltaTime;
        float k = time <= 0 ? 1 : Mathf.Min(1, passed / time);
        transform.localScale = from + (to - from) * k;
        if (k >= 1) Destroy(this);
    }
}

public static class LeanTween
{
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr tween = gameObject.AddComponent<LTDescr>();
        tween.from = gameObject.transform.localScale;
        tween.to = to;
        tween.time = time;
        return tween;
    }
}
