using UnityEngine;

/// <summary>
/// Place rating information
/// </summary>
public class PlaceRating : MonoBehaviour
{
    /// <summary>
    /// Stores points required to achieve for a given star limit.
    /// Example: [100, 200, 300] means that two stars will be gathered if we get between
    /// 100 and 200 points, and three starts will be gathered if we get between 200 and 300
    /// points. No stars will be granted if user gets less than 100 points.
    /// </summary>
    /// <remarks>
    /// This member
    /// is assigned in the editor manually by the level designer. Make sure that the entries
    /// are properly ordered from lowest to highest.
    /// </remarks>
    public int[] limits;

    private float[] avgLimits;
    private float[] totalLimits;
    
    private int levelAttemptsCount;

    /// <summary>
    /// Calculates limits for avg stars earned and for total stars earned.
    /// Avg limit is the original limit.
    /// Total limit is calculated by multiplying original limit by number of attempts.
    /// </summary>
    public void Initialize(int attemptsCount)
    {
        levelAttemptsCount = attemptsCount;

        avgLimits = new float[limits.Length];
        totalLimits = new float[limits.Length];

        for (int i = 0; i < limits.Length; i++)
        {
            avgLimits[i] = limits[i];
            // For example, limits [100, 200, 300] with 3 attempts give total limits [300, 600,
            // 900].
            totalLimits[i] = limits[i] * levelAttemptsCount;
        }
    }
    
    /// <summary>
    /// Calcultes avg number of stars that should be granted to player for given
    /// score.
    /// </summary>
    public int CountAvgStarsNumber(float score, int attemptNumber)
    {
        // Zero attempts gives an average of 0, which avoids a division by zero.
        float avgScore = (attemptNumber == 0 ? 0 : score/attemptNumber);

        for (int i = 0; i < avgLimits.Length; i++)
        {
            // Returns how many limits are reached; score 150 against [100, 200, 300] gives 1.
            if (avgScore < avgLimits[i])
            {
                return i;
            }
        }

        // 3 stars
        return avgLimits.Length;
    }

    /// <summary>
    /// Calc total number of stars that should be granted to player for given score.
    /// </summary>
    /// <param name="score">Total score</param>
    public int CountStarsNumber(float score)
    {
        for (int i = 0; i < totalLimits.Length; i++)
        {
            if (score < totalLimits[i])
            {
                return i;
            }
        }

        // 3 stars
        return  totalLimits.Length;
    }

    public float OneStarDifference
    {
        // Needs at least two limits and a prior Initialize; for [300, 600, 900] this returns 300.
        get 
        {
            int lastIndex = totalLimits.Length;
            return totalLimits[lastIndex - 1] - totalLimits[lastIndex - 2];
        }
    }
}
