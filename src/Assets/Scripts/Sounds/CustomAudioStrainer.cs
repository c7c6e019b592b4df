/*
 * Thins out sounds that would fire too often; the one shared instance keeps a call count for each
 * group name across all callers.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Sounds
{
    public class CustomAudioStrainer
    {
        public static readonly CustomAudioStrainer Instance = new CustomAudioStrainer();

        private readonly Dictionary<string, int> _callsPerGroup = new Dictionary<string, int>();

        public void Play(string audioId, string group, int everyNthCall)
        {
            int calls;
            _callsPerGroup.TryGetValue(group, out calls);
            _callsPerGroup[group] = calls + 1;
            // Checks the count from before this call, so with everyNthCall 3 the 1st, 4th and 7th
            // calls play; an everyNthCall of 0 throws on the modulo.
            if (calls % everyNthCall == 0)
            {
                AudioController.Play(audioId);
            }
        }
    }
}
