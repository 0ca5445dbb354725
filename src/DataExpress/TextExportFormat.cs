/*
 * Lists three text export choices, named comma, semicolon and tab.
 */
namespace DataExpress {
	public enum TextExportFormat {
		Comma,
		Semicolon,
		Tab
	}
}
