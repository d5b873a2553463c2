/*
 * Moves this transform by summing offsets held in shockValues, each written by its own DOTween
 * shake. Slot 0 belongs to Shake, and each Shock call adds a slot from 1 up. The first shake
 * starts updateShake, which writes the sum to the local position, and the last one to end stops it
 * and clears the list. Update and each new shake shrink the position toward zero. OnDisable pauses
 * the unfinished stored sequences and kills finished ones, and OnEnable resumes them.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class Shaker : MonoBehaviour {
    Puppet pup;
    Sequence shakeSequence;
    Sequence secondShakeSequence;

    Sequence shakeSequence2;
    Sequence secondShakeSequence2;
    Transform tr;
    Vector2 shakeValue;

    void Awake()
    {
        pup = GetComponentInParent<Puppet>();
        tr = transform;
    }

    void OnDisable()
    {
        if (shakeSequence != null)
        {

            if (shakeSequence.IsComplete())
            {
                shakeSequence.Kill();
                shakeSequence = null;
            }
            else shakeSequence.Pause();
        }
        if (shakeSequence2 != null)
        {
            if (shakeSequence2.IsComplete())
            {
                shakeSequence2.Kill();
                shakeSequence2 = null;
            }
            else shakeSequence2.Pause();
        }
        if (secondShakeSequence != null)
            if (secondShakeSequence.IsComplete())
            {
                secondShakeSequence.Kill();
                secondShakeSequence = null;
            }
            else secondShakeSequence.Pause();
        if (secondShakeSequence2 != null)
            if (secondShakeSequence2.IsComplete())
            {
                secondShakeSequence2.Kill();
                secondShakeSequence2 = null;
            }
            else secondShakeSequence2.Pause();
    }

    void OnEnable()
    {
        if (shakeSequence != null)
            shakeSequence.Play();
        if (shakeSequence2 != null)
            shakeSequence2.Play();
        if (secondShakeSequence != null)
            secondShakeSequence.Play();
        if (secondShakeSequence2 != null)
            secondShakeSequence2.Play();
    }

    #region SHOCK
    public void Shock(float time = 0.5f, Vector2 punch=new Vector2(), int vibrato = 10, float randomness = 0.1f)
    {
        // Shock may run before Awake, so it calls Awake itself to get the puppet and transform.
        if (pup == null)
            Awake();
        
        transform.localPosition *= 0.8f;
        // Randomness 0.1 scales the punch by 0.95 to 1.05.
        float valorPunch = UnityEngine.Random.Range(-randomness, randomness);
        punch *= (1+valorPunch*0.5f);
        // A zero punch, the default, becomes a 5-unit horizontal push.
        if (punch == Vector2.zero)
            punch = new Vector2(5, 0);
        // Indexes come from Count. The list is cleared only when every slot is zero and no tween
        // is live, so indexes stay stable while any tween is live.
        int ind = shockValues.Count;
        // Empty list: starts the summing update and reserves slot 0 for Shake, so the first shock
        // takes slot 1.
        if (ind == 0)
        {
            pup.SetUpdate(updateShake, "updateShake");
            ind = 1;
            shockValues.Add(new Vector2());
        }
        shockValues.Add(new Vector2());
        // Uses 75% of the punch, double vibrato and randomness × 900 capped at 100, e.g. 0.1 gives
        // 90.
        Tweener tween = DOTween.Shake(() => (Vector3)shockValues[ind], x => setTransformPos(x, ind), time, punch * 0.75f, vibrato*2, Mathf.Min(100, randomness * 900), true);
        liveTweens++;
        // Each shock's tween gets its own key from its slot.
        pup.Tween("punch" + ind, tween);
        // On kill the slot is zeroed. Once all slots are zero and no tween is live, the update
        // stops and the list is reset.
        tween.OnKill(() => { liveTweens--; ComebackFinished(ind); });
        
    }

    /// <summary>
    /// Rotates v counterclockwise by angle degrees.
    /// </summary>
    Vector2 rotateVector(Vector2 v, float angle)
    {
        float sin = Mathf.Sin(angle * Mathf.Deg2Rad);
        float cos = Mathf.Cos(angle * Mathf.Deg2Rad);
        float tx = v.x;
        float ty = v.y;
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }

    List<Vector2> shockValues = new List<Vector2>();
    int liveTweens;
    void updateShake()
    {
        // Sums every slot, keeping the current z.
        Vector2 valorFinal = new Vector2();
        int j = shockValues.Count;
        while (j-- > 0)
        {
            valorFinal += shockValues[j];   
        }
        tr.localPosition = new Vector3(valorFinal.x, valorFinal.y, tr.localPosition.z);
    }

    void setTransformPos(Vector2 newValue, int index)
    {
        shockValues[index] = newValue;
    }

    /// <summary>
    /// Zeroes the next slot and eases this slot back to 0 in 0.1 s, then runs the same end check.
    /// </summary>
    void ComebackTo0(int index)
    {
        shockValues[index + 1] = new Vector2();
        pup.Tween("punch " + index, DOTween.To(() => shockValues[index], x => setTransformPos(x, index), new Vector2(0, 0), 0.1f).OnComplete(() => ComebackFinished(index)));
    }

    void ComebackFinished(int index)
    {
        shockValues[index] = new Vector2();
        int j = shockValues.Count;
        while (j-- > 0)
        {
            if (shockValues[j].sqrMagnitude > 0)
            {
                break;
            }
        }
        // j ends at -1 only when every slot is zero; a tween not yet started still holds a zero.
        if (j == -1 && liveTweens == 0)
        {
            pup.SetUpdate(null, "updateShake");
            shockValues.Clear();
        }
    }
    #endregion

    #region SHAKE   

    /// <summary>
    /// A time of zero or less means endless: 10-second loops until the tween is cancelled.
    /// </summary>
    public void Shake(float time = -1, Vector2 shake = new Vector2(), int vibrato=12, float randomness=90)
    {
        transform.localPosition *= 0.8f;
        Tweener ourTween;
        bool infinite = time <= 0;
        if (infinite)
        {
            time = 10;
        }
        int ind = 0;
        if (shockValues.Count == 0)
        {
            pup.SetUpdate(updateShake, "updateShake");
            shockValues.Add(new Vector2());
        }
        // Slot 0 is reset so a new Shake starts from rest.
        shockValues[0] = new Vector2();

        if (shake == Vector2.zero)
            shake = new Vector2(5, 5);
        ourTween = DOTween.Shake(() => (Vector3)shockValues[ind], x => setTransformPos(x, ind), time, shake, vibrato, randomness, true);
        liveTweens++;
        pup.Tween("shake", ourTween);
        if (infinite)
        {
            ourTween.SetLoops(-1);
        }
        // When the Shake tween dies, its slot is zeroed and the summing update may stop.
        ourTween.OnKill(() =>
        {
            liveTweens--;
            pup.CancelTween("shake");
            ComebackFinished(ind);
        });
    }

    void Update()
    {
        // Pulls the position 10% toward zero each frame.
        transform.localPosition = transform.localPosition*0.9f;
    }

    /// <summary>
    /// Eases this slot back to 0 in 0.1 s, then runs the end check.
    /// </summary>
    void ComebackTo0Shake(int index)
    {
        pup.Tween("punch " + index, DOTween.To(() => shockValues[index], x => setTransformPos(x, index), new Vector2(0, 0), 0.1f).OnComplete(() => ComebackFinished(index)));
    }

    #endregion

    /// <summary>
    /// Cancels the tween stored under the "shake" key.
    /// </summary>
    public void stopShake()
    {
        pup.CancelTween("shake");
    }
}
