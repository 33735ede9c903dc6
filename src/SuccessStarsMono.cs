/*
 * Shows a three-slot star result. The first count slots get the filled star with bounce-in
 * position and rotation tweens plus a particle burst; the remaining slots show an empty star with
 * a scale tween.
 */
using UnityEngine;

public class SuccessStarsMono : MonoBehaviour {

    [SerializeField]
    private GameObject[] fullStars, empyStars;
    [SerializeField]
    private ParticleSystem[] starPars;

    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    /// <summary>
    /// Count 星数量
    /// </summary>
    /// <param name="count"></param>
    public void setStar(int count) {
        // Values above 3 are capped, and all three arrays need at least three entries. For count
        // 2, slots 0 and 1 are filled and slot 2 is empty.
        count = count > 3 ? 3 : count;
        int i = 0;
        for (i = 0; i < count; i++)
        {
            fullStars[i].SetActive(true);
            empyStars[i].SetActive(false);
            TweenPosition tp = fullStars[i].GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            tp.method = UITweener.Method.BounceIn;
            UITweener.Begin<TweenPosition>(fullStars[i], 0.8f);
            TweenRotation tr = fullStars[i].GetComponent<TweenRotation>();
            tr.ResetToBeginning();
            tr.method = UITweener.Method.BounceIn;
            UITweener.Begin<TweenRotation>(fullStars[i], 0.8f);
            starPars[i].Play();
        }
        for (; i < 3; i++)
        {
            fullStars[i].SetActive(false);
            empyStars[i].SetActive(true);
            TweenScale ts = empyStars[i].GetComponent<TweenScale>();
            ts.method = UITweener.Method.BounceIn;
            ts.ResetToBeginning();
            UITweener.Begin<TweenScale>(empyStars[i], 0.8f);
        }
    }
}
