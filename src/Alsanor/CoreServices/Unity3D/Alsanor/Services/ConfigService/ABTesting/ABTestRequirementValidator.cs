/*
 * Delegate type for a predicate that accepts or rejects one ABTestRequirement.
 */
using SBS;
using Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting;
using Alsanor.Foundation.Json;

namespace Alsanor.CoreServices.Unity3D.Alsanor.Services.ConfigService.ABTesting
{
	public delegate bool ABTestRequirementValidator(ABTestRequirement r);
}
