/*
 * Groups labels keyed by string and a list of slider settings. The parameterless constructor gives
 * empty collections. The other constructor keeps the passed references, which may be null. Both
 * properties return those live collections.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Eco.XML
{
    public class CalcViewContent
    {
        private Dictionary<string, EcoLabel> infos = new Dictionary<string, EcoLabel>();
        private List<EcoSliderValues> sliders = new List<EcoSliderValues>();

        public CalcViewContent()
        {
        }

        public CalcViewContent(Dictionary<string, EcoLabel> _infos, List<EcoSliderValues> _sliders)
        {
            infos = _infos;
            sliders = _sliders;
        } 

        public Dictionary<string, EcoLabel> Infos
        {
            get
            {
                return infos;
            }
        } 
        public List<EcoSliderValues> Sliders
        {
            get
            {
                return sliders;
            }
        } 
    }
}
