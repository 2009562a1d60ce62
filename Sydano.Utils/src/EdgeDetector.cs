/*
 * Reports rising edges: a sample returns true only when it equals an expected value and the
 * previous sample did not, and the very first sample never counts. MultiEdgesDetector does the
 * same for a set of expected values and also records which one fired.
 */
using System.Linq;

namespace Sydano.Utils
{
    public class EdgeDetector<T>
    {
        public EdgeDetector(T expectValue)
        {
            ExpectValue = expectValue;
            _InitialValue = default(T);
            LastNewValue = default(T);
        }

        public EdgeDetector(T expectValue, T initialValue)
        {
            ExpectValue = expectValue;
            LastNewValue = _InitialValue = initialValue;
        }

        public T ExpectValue { get; }

        private readonly T _InitialValue;

        private T LastNewValue;

        private bool _isFirstSample = true;

        /// <summary>
        /// With expected true and initial false, the samples false, true, true, false, true return
        /// false, true, false, false, true. newValue must not be null, because Equals is called on
        /// it.
        /// </summary>
        public bool IsEdgeDetected(T newValue)
        {
            var result = false;
            if (newValue.Equals(ExpectValue))
            {
                if (!newValue.Equals(LastNewValue))
                {
                    LastNewValue = newValue;
                    result = !_isFirstSample;
                }
            }

            if (!newValue.Equals(ExpectValue))
            {
                // Resetting to the initial value re-arms detection for the next match.
                LastNewValue = _InitialValue;
            }
            _isFirstSample = false;
            return result;
        }
    }



    public class MultiEdgesDetector<T>
    {
        public MultiEdgesDetector(T[] expectValue, T initialValue)
        {
            ExpectValue = expectValue;
            LastNewValue = _InitialValue = initialValue;
        }

        public T[] ExpectValue { get; }

        private readonly T _InitialValue;

        private T LastNewValue;

        public T DetectedValue { get; private set; }

        private bool _isFirstSample = true;

        public bool IsEdgeDetected(T newValue)
        {
            var result = false;
            if (ExpectValue.Contains(newValue))
            {
                // Moving straight from one expected value to another also counts as an edge, since
                // only equality with the last match is checked.
                if (!newValue.Equals(LastNewValue))
                {
                    LastNewValue = newValue;
                    result = !_isFirstSample;
                    // This is set even on the first sample, when the return value is false.
                    DetectedValue = newValue;
                }
            }

            if (!ExpectValue.Contains(newValue))
            {
                LastNewValue = _InitialValue;
            }
            _isFirstSample = false;
            return result;
        }
    }
}
