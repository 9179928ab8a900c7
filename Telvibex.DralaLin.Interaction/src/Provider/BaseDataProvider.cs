/*
 * Declares a provider class that has no members or behaviour.
 */
namespace Telvibex.DralaLin.Interaction.Provider
{
	public class BaseDataProvider
	{
	}
}
