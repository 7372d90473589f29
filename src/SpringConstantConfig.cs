/*
 * Editor-creatable spring settings asset. Range limits only the inspector sliders: 0.001–0.99 for
 * the contraction fractions and 1–50 for the strand counts.
 */
using UnityEngine;

[CreateAssetMenu]
public class SpringConstantConfig : ScriptableObject
{
    [Range(0.001f, 0.99f)]
    public float fullContraction = 0.01f;
    [Range(0.001f, 0.99f)]
    public float partialContraction = 0.5f;
    [Range(1, 50)]
    public int weakStrandCount = 1;
    [Range(1, 50)]
    public int MediumStrandCount = 5;
    [Range(1, 50)]
    public int StrongStrandCount = 10;
    [Range(1, 50)]
    public int ExtraStrongStrandCount = 20;
    [Range(1, 50)]
    public int MaximeStrandCount = 30;
}
