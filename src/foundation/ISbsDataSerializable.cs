/*
 * Contract for objects that can turn themselves into JsonSerializedSBSData.
 */
using Alsanor.Signals;
using fenlevio.application;
using fenlevio.gameplay;
using UnityEngine;

namespace fenlevio.foundation
{
    public interface ISbsDataSerializable
    {
        JsonSerializedSBSData ToSbsData();
    }
}
