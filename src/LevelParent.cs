using UnityEngine;

/// <summary>
/// Base of every level object. TheSceneManagerScript grades each attempt through CalculateGrade; a
/// level with no script of its own carries this class itself and grades by the default below.
/// </summary>
public class LevelParent : MonoBehaviour
{
    // The parallel-parking ladder: heading, across and along limits for grades 10 down to 1.
    static readonly float[,] gradeLimits =
    {
        { 1f, 0.04f, 0.5f },
        { 2f, 0.08f, 0.6f },
        { 3f, 0.12f, 0.67f },
        { 4f, 0.16f, 0.7f },
        { 5f, 0.2f, 0.8f },
        { 6f, 0.24f, 0.9f },
        { 7f, 0.28f, 0.9f },
        { 8f, 0.32f, 1f },
        { 9f, 0.36f, 1.1f },
        { 10f, 0.4f, 1.2f }
    };

    /// <summary>
    /// Returns 10 (A) down to 0 (F): the first tier whose three limits all hold wins. The offset is
    /// measured in the bay's own frame, across the bay (x) the tight axis and along it (z) the
    /// loose one, so a bay at any heading grades alike.
    /// </summary>
    public virtual int CalculateGrade(Transform actual, Transform ideal)
    {
        Vector3 offset = ideal.InverseTransformDirection(actual.position - ideal.position);

        float rotmag = Mathf.Abs(Mathf.DeltaAngle(actual.rotation.eulerAngles.y, ideal.rotation.eulerAngles.y));
        float xmag = Mathf.Abs(offset.x);
        float zmag = Mathf.Abs(offset.z);

        for (int tier = 0; tier < 10; tier++)
        {
            if ((rotmag < gradeLimits[tier, 0]) && (xmag < gradeLimits[tier, 1]) && (zmag < gradeLimits[tier, 2]))
            { return 10 - tier; }
        }
        return 0; // Miss
    }
}
