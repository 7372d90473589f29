/*
 * Declares an injectable config of item descriptions by index, with the item count and a random
 * index. One overload excludes a list of indices.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface IDailyChallengeItemDescriptionsConfig : IInjectable
    {
        DailyChallengeItemDescription GetDescriptionByIndex(int index);
        int GetNumberOfItems();
        int GetRandomIndex();
        int GetRandomIndex(List<int> exclude);
    }
}
