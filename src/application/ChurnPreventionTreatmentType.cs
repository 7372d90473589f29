/*
 * A serializable enum of treatment kinds, with None as 0 and three others numbered 1 to 3.
 */
using System;

namespace fenlevio.application
{
    [Serializable]
    public enum ChurnPreventionTreatmentType
    {
	    None = 0,
	    Color = 1,
        Shots = 2,
        PixieBuildPercent = 3,
    }
}
