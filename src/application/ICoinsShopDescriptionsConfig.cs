/*
 * Declares an injectable config that provides the shop icon sprite and a coins package description
 * by product name.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public interface ICoinsShopDescriptionsConfig : IInjectable
    {
        Sprite GetIcon();

        CoinsPackageDescription GetDescriptionForProductName(string productName);
    }
}
