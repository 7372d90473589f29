using TMPro;
using UnityEngine.Assertions;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// <see cref="ShowRateMeDialogCommand"/> if you want to show this.
    /// </summary>
    public class RateMeYesNoAndroidRoot : RateMeYesNoRoot
    {
    }
}
