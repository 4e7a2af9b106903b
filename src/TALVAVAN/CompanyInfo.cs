/*
 * Holds the company's settings in two forms: CompanyInfo is the row kept in the local SQLite
 * table, and jsonCompanyInfo is the same set of values as the server sends them. Both are plain
 * property bags with no logic. App reads the first stored CompanyInfo to choose the screen's
 * background and text colours. Most property names match between the two classes, so values can be
 * copied name by name, but the key and one button field are named differently and have to be
 * mapped by hand.
 */
namespace TALVAVAN
{
	/// <summary>
	/// The company row of the maker's server, as the app keeps it.
	/// </summary>
	public class CompanyInfo
	{
		/// <summary>
		/// SQLite makes this the table key and fills it in on insert, so it numbers local rows
		/// only; the server's id for the company is kept in CompanyIdServer.
		/// </summary>
		[SQLite.PrimaryKey, SQLite.AutoIncrement]
		public int Id { get; set; }
		public int CompanyIdServer { get; set; }
		public int AppId { get; set; }
		public int Paid { get; set; }
		public int ShowFbGallery { get; set; }
		/// <summary>
		/// The name here is butonShape, while jsonCompanyInfo has buttonShape, so a copy that
		/// matches properties by name will not fill it.
		/// </summary>
		public int butonShape { get; set; }
		public int buttonGradientType { get; set; }
		public int graphRefresh { get; set; }
		public int defaultTab { get; set; }
		public string Name { get; set; }
		public string Slogan { get; set; }
		public string Description { get; set; }
		public string Address { get; set; }
		public string Phone { get; set; }
		public string Telefax { get; set; }
		public string Email { get; set; }
		public string URL { get; set; }
		public string Image { get; set; }
		public string Twitter { get; set; }
		public string Facebook { get; set; }
		public string LinkedIn { get; set; }
		public string OpeningHours { get; set; }
		/// <summary>
		/// Longitude and Latitude are kept as text, so any code that needs a point on the map has
		/// to parse them into numbers first.
		/// </summary>
		public string Longitude { get; set; }
		public string Latitude { get; set; }
		/// <summary>
		/// App.CustomBackGroundColor and CustomTextColor fall back to white and black when these
		/// are null or empty. Any other text goes to Color.ParseColor, which throws on text it
		/// cannot read, such as FF0000 without its leading #.
		/// </summary>
		public string ColorBG { get; set; }
		public string ColorText { get; set; }
		public string colorbutton { get; set; }
		/// <summary>
		/// Icoon1 to Icoon6 each pair a value with an _ImageFile. Icoon7 to Icoon9 instead carry a
		/// _Caption and a _Url beside the _ImageFile.
		/// </summary>
		public string Icoon1 { get; set; }
		public string Icoon1_ImageFile { get; set; }
		public string Icoon2 { get; set; }
		public string Icoon2_ImageFile { get; set; }
		public string Icoon3 { get; set; }
		public string Icoon3_ImageFile { get; set; }
		public string Icoon4 { get; set; }
		public string Icoon4_ImageFile { get; set; }
		public string Icoon5 { get; set; }
		public string Icoon5_ImageFile { get; set; }
		public string Icoon6 { get; set; }
		public string Icoon6_ImageFile { get; set; }
		public string Icoon7_Caption { get; set; }
		public string Icoon7_ImageFile { get; set; }
		public string Icoon7_Url { get; set; }
		public string Icoon8_Caption { get; set; }
		public string Icoon8_ImageFile { get; set; }
		public string Icoon8_Url { get; set; }
		public string Icoon9_Caption { get; set; }
		public string Icoon9_ImageFile { get; set; }
		public string Icoon9_Url { get; set; }
		public string imagebackground { get; set; }
		public string colorbuttoninactive { get; set; }
		public string imageCompanyUrl { get; set; }
		public string FacebookCode { get; set; }
	}

	/// <summary>
	/// This class has no SQLite attributes. It has an Id but no CompanyIdServer, and it has
	/// buttonShape where CompanyInfo has butonShape.
	/// </summary>
	public class jsonCompanyInfo
	{
		public int Id { get; set; }
		public int AppId { get; set; }
		public int Paid { get; set; }
		public int ShowFbGallery { get; set; }
		public int buttonShape { get; set; }
		public int buttonGradientType { get; set; }
		public int graphRefresh { get; set; }
		public int defaultTab { get; set; }
		public string Name { get; set; }
		public string Slogan { get; set; }
		public string Description { get; set; }
		public string Address { get; set; }
		public string Phone { get; set; }
		public string Telefax { get; set; }
		public string Email { get; set; }
		public string URL { get; set; }
		public string Image { get; set; }
		public string Twitter { get; set; }
		public string Facebook { get; set; }
		public string LinkedIn { get; set; }
		public string OpeningHours { get; set; }
		public string Longitude { get; set; }
		public string Latitude { get; set; }
		public string ColorBG { get; set; }
		public string ColorText { get; set; }
		public string colorbutton { get; set; }
		public string Icoon1 { get; set; }
		public string Icoon1_ImageFile { get; set; }
		public string Icoon2 { get; set; }
		public string Icoon2_ImageFile { get; set; }
		public string Icoon3 { get; set; }
		public string Icoon3_ImageFile { get; set; }
		public string Icoon4 { get; set; }
		public string Icoon4_ImageFile { get; set; }
		public string Icoon5 { get; set; }
		public string Icoon5_ImageFile { get; set; }
		public string Icoon6 { get; set; }
		public string Icoon6_ImageFile { get; set; }
		public string Icoon7_Caption { get; set; }
		public string Icoon7_ImageFile { get; set; }
		public string Icoon7_Url { get; set; }
		public string Icoon8_Caption { get; set; }
		public string Icoon8_ImageFile { get; set; }
		public string Icoon8_Url { get; set; }
		public string Icoon9_Caption { get; set; }
		public string Icoon9_ImageFile { get; set; }
		public string Icoon9_Url { get; set; }
		public string imagebackground { get; set; }
		public string colorbuttoninactive { get; set; }
		public string imageCompanyUrl { get; set; }
		public string FacebookCode { get; set; }
	}
}
