/*
 * Holds one slider's configuration: id, range, start value and stepping mode. The constructor sets
 * every value once and the properties are read-only. No check is made that min is at most max,
 * that the start value lies in range, or that custom steps exist when customSteps is true.
 */
namespace Eco
{
    public class EcoSliderValues
    {
        private string id;
        private float min;
        private float max;
        private float startValue;
        private bool wholeStep;
        private bool customSteps;
        /// <summary>
        /// Null when not passed, even if customSteps is true. The property returns this same array,
        /// so callers can change its contents.
        /// </summary>
        private float[] customSnapSteps;

        public EcoSliderValues(string _id, float _min, float _max, bool _whole, float _startValue, bool _customSteps, float[] _customSnapSteps = null)
        {
            id = _id;
            min = _min;
            max = _max;
            wholeStep = _whole;
            startValue = _startValue;
            customSteps = _customSteps;
            customSnapSteps = _customSnapSteps;
        }

        public string Id
        {
            get
            {
                return id;
            }
        }

        public float Min
        {
            get
            {
                return min;
            }
        }

        public float Max
        {
            get
            {
                return max;
            }
        }

        public bool WholeStep
        {
            get
            {
                return wholeStep;
            }
        }

        public float StartValue
        {
            get
            {
                return startValue;
            }
        }

        public bool CustomSteps
        {
            get
            {
                return customSteps;
            }
        }

        public float[] CustomSnapSteps
        {
            get
            {
                return customSnapSteps;
            }
        }
    }
}
