namespace Jalrino.AdCalV2.DayCal
{
	/// <summary>
	/// Images shown in an appointment of the day calendar (indexes into its image list).
	/// </summary>
	public enum ApptImageIndex
	{
		Note = 0,
		Favourite = 1,
	}
}
