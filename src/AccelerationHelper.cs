/*
 * Smooths Input.acceleration with a moving average over the last sizeFilter readings, which is
 * updated every physics step and read through SampledVector.
 */
using UnityEngine;

public class AccelerationHelper : MonoBehaviour
{
    public int sizeFilter = 30;
    private int posFilter;
    private Vector3[] filter;
    private int qSamples;
    private Vector3 filterSum = Vector3.zero;
    private Vector3 sampledVector = Vector3.zero;

    public Vector3 SampledVector
    {
        get { return this.sampledVector; }
    }

    private void FixedUpdate()
    {
        this.sampledVector = MovAverage(Input.acceleration);
    }

    private Vector3 MovAverage(Vector3 sample)
    {
        if (this.qSamples == 0) this.filter = new Vector3[sizeFilter];
        this.filterSum += sample - this.filter[this.posFilter];
        this.filter[this.posFilter++] = sample;
        if (this.posFilter > this.qSamples)
            this.qSamples = this.posFilter;
        this.posFilter = this.posFilter%sizeFilter;

        // Divides by the number of filled slots rather than by sizeFilter, so early averages are
        // not diluted by empty zero slots. After 3 samples the result is their sum over 3.
        return this.filterSum/this.qSamples;
    }
}
