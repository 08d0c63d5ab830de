/// <summary>
/// A brain region by name, with its description (wiki text or the area's information).
/// </summary>
public class region {
	public string Name;
	public string SpecsData;

	public region(string name, string specsData) {
		Name = name;
		SpecsData = specsData;
	}
}
