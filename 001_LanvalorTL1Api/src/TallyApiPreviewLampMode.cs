/*
 * Declares a uint-backed enum with two preview lamp mode values.
 */
namespace Lanvalor.TL1_Api
{
	public enum TallyApiPreviewLampMode : uint
	{
		/// <summary>
		/// Being zero, Enable is also the default value of this enum.
		/// </summary>
		Enable  = 0x0000,
		Disable = 0x0001
	}
}
