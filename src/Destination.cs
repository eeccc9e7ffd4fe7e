namespace Agilent.BasebandStudio.N5120.Remoting
{
	/// <summary>
	/// Where the uplink stores what it records: a <see cref="HardDisk"/> file, the <see cref="VSA"/> or a <see cref="BerControl"/> measurement.
	/// </summary>
	public interface Destination
	{
	}
}
