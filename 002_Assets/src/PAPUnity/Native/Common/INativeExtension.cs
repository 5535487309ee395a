/*
 * Implementers take an operation name with one string parameter and report an SDK version string.
 */
namespace Dorvilio
{
	public interface INativeExtension
	{
		void NotifyNative(string operation, string param);
		string GetSdkVersion();
	}
}
