/*
 * Holds a three-level catalogue of main categories, sub-categories and projects, built from a text
 * asset of slash-separated paths. Update consumes projectIdSource once and parses it through
 * AddProject, which replaces the whole main category list each time. Every level finds children by
 * id with a linear search and creates and appends any that are missing, so these lookups never
 * return null. Separate used lists record which entries were touched and ClearUsedState empties
 * them. During play, Update requests the highest-priority project image while loadingImageCount
 * stays below maxLoadingImages.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


/// <summary>
/// Per-project record holding the id, the image, the image load priority and the WWW handle for its
/// image request.
/// </summary>
[System.Serializable]
public class RenderPlayerProjectHierarchyProjectData
{
	public System.String id;
	public Texture2D image;
	/// <summary>
	/// Compared in LoadMaxPriorityImage, where the larger value wins and a value of exactly 1 stops
	/// the search early.
	/// </summary>
	public System.Single imageLoadPriority = 0;
	
	private System.Boolean isFiltered = false;
	private WWW imageWWW;
	private System.Boolean inImageLoadingQueue;
	/// <summary>
	/// Starts at -1 until SetTitleTranslationIndex is called.
	/// </summary>
	private System.Int32 translationIdex = -1;
	
	public RenderPlayerProjectHierarchyProjectData(System.String id)
	{
		this.id = id;
	}
	
	public virtual string GetTitle ()
	{
		// The title is the id with the load priority in brackets; for example, id "a" with
		// priority 0.5 gives "a[0.5]".
		return this.translationIdex > -1 ? id + "[" + imageLoadPriority + "]" : id + "[" + imageLoadPriority + "]";
	}
	
	public virtual Texture2D GetImage ()
	{
		return image as Texture2D;
	}
	
	public virtual void SetImage (Texture2D image)
	{
		this.image = image as Texture2D;
	}
	
	public virtual void SetTitleTranslationIndex (System.Int32 translationIdex)
	{
		this.translationIdex = translationIdex;
	}
	
	public virtual void SetImageLoadPriority (System.Single imageLoadPriority)
	{
		this.imageLoadPriority = imageLoadPriority;
	}
	
	public virtual System.Single GetImageLoadPriority ()
	{
		return imageLoadPriority;
	}
	
	/// <summary>
	/// A non-null handle marks the project as already requested, so LoadMaxPriorityImage passes
	/// over it.
	/// </summary>
	public virtual void SetImageWWW (WWW imageWWW)
	{
		this.imageWWW = imageWWW as WWW;
	}
	
	public virtual WWW GetImageWWW ()
	{
		return imageWWW as WWW;
	}
	
	public virtual string GetCategorySubPath ()
	{
		return null;
	}
	
}//self

/// <summary>
/// Sub-category holding its projects plus a separate list of the projects marked as used.
/// </summary>
[System.Serializable]
public class RenderPlayerProjectHierarchySubCategoryData
{
	public System.String id;
	
	public RenderPlayerProjectHierarchyProjectData[] usedProjects = new RenderPlayerProjectHierarchyProjectData[] {};
	public RenderPlayerProjectHierarchyProjectData[] project = new RenderPlayerProjectHierarchyProjectData[] {};
	
	private System.Int32 translationIdex = -1;
	
	public RenderPlayerProjectHierarchySubCategoryData(System.String id)
	{
		this.id = id;
	}
	
	/// <summary>
	/// Linear search by id. A missing id is created and appended, so the result is never null and
	/// asking again for the same id does not make a duplicate.
	/// </summary>
	public virtual RenderPlayerProjectHierarchyProjectData GetProject (string id)
	{
		var i = 0;
		while(i < project.Length)
		{
			if(project[i].id == id)
				return project[i] as RenderPlayerProjectHierarchyProjectData;
			i++;
		}
		return CreateProject(id);
	}
	
	
	public virtual RenderPlayerProjectHierarchyProjectData CreateProject (string id)
	{
		var projectData = new RenderPlayerProjectHierarchyProjectData(id);
		// Each new project grows the array by one, copying the earlier entries into it.
		project = RuntimeServices.AddArrays(typeof(RenderPlayerProjectHierarchyProjectData), project as System.Array, new RenderPlayerProjectHierarchyProjectData[] {projectData}) as RenderPlayerProjectHierarchyProjectData[];
		return projectData as RenderPlayerProjectHierarchyProjectData;
	}
	
	public virtual string GetTitle ()
	{
		return translationIdex>-1 ? id : id;
	}
	
	public virtual void SetTitleTranslationIndex (System.Int32 translationIdex)
	{
		this.translationIdex = translationIdex;
	}
	
	public virtual RenderPlayerProjectHierarchyProjectData[] GetUsedProjects ()
	{
		return project as RenderPlayerProjectHierarchyProjectData[];
	}
	
	/// <summary>
	/// Adds by reference identity and skips a project already present, so two distinct objects with
	/// the same id are both kept.
	/// </summary>
	public virtual void AddToUsed (RenderPlayerProjectHierarchyProjectData projectData)
	{
		var i = 0;
		var found = false;
		while(i < usedProjects.Length)
		{
			if(usedProjects[i] == projectData)
			{
				found = true;
				break;
			}
			i++;
		}
		if(!found)
			usedProjects = RuntimeServices.AddArrays(typeof(RenderPlayerProjectHierarchyProjectData), usedProjects as System.Array, new RenderPlayerProjectHierarchyProjectData[] {projectData}) as RenderPlayerProjectHierarchyProjectData[];
	}
}//class

/// <summary>
/// Top level of the catalogue: its sub-categories, the used subset, and the sub-category currently
/// selected for AddProjectToSelectedSubCategory.
/// </summary>
[System.Serializable]
public class RenderPlayerProjectHierarchyMainCategoryData
{
	public System.String id;
	public System.String title;
	public RenderPlayerProjectHierarchySubCategoryData[] usedSubCategories = new RenderPlayerProjectHierarchySubCategoryData[] {};
	public RenderPlayerProjectHierarchySubCategoryData selectedSubCategory;
	public RenderPlayerProjectHierarchySubCategoryData[] subCategory = new RenderPlayerProjectHierarchySubCategoryData[] {};
	
	private System.Int32 translationIdex = -1;

	public RenderPlayerProjectHierarchyMainCategoryData(System.String id)
	{
		this.id = id;
	}
	
	public virtual RenderPlayerProjectHierarchySubCategoryData GetSubCategory (string id)
	{
		var i = 0;
		while(i < subCategory.Length)
		{
			if(subCategory[i].id == id)
				return subCategory[i] as RenderPlayerProjectHierarchySubCategoryData;
			i++;
		}
		return CreateSubCategory(id);
	}
	
	public virtual RenderPlayerProjectHierarchySubCategoryData CreateSubCategory (string id)
	{
		var subCategoryData = new RenderPlayerProjectHierarchySubCategoryData(id);
		subCategory = RuntimeServices.AddArrays(typeof(RenderPlayerProjectHierarchySubCategoryData), subCategory as System.Array, new RenderPlayerProjectHierarchySubCategoryData[] {subCategoryData}) as RenderPlayerProjectHierarchySubCategoryData[];
		return subCategoryData as RenderPlayerProjectHierarchySubCategoryData;
	}
	
	public virtual string GetTitle ()
	{
		// With no translation index set, the title falls back to the id when title is empty; for
		// example, title "" and id "X" gives "X". A null title is returned as null because it does
		// not equal string.Empty.
		return translationIdex>-1 ? title : (title==string.Empty ? id : title);
	}
	
	public virtual void SetTitleTranslationIndex (System.Int32 translationIdex)
	{
		this.translationIdex = translationIdex;
	}
	
	public virtual RenderPlayerProjectHierarchySubCategoryData[] GetUsedSubCategories ()
	{
		return subCategory as RenderPlayerProjectHierarchySubCategoryData[];
	}
	
	/// <summary>
	/// Follows the same identity-based add-once rule as the sub-category version.
	/// </summary>
	public virtual void AddToUsed (RenderPlayerProjectHierarchySubCategoryData subCategory)
	{
		var i = 0;
		var found = false;
		while(i < usedSubCategories.Length)
		{
			if(usedSubCategories[i] == subCategory)
			{
				found = true;
				break;
			}
			i++;
		}
		if(!found)
			usedSubCategories = RuntimeServices.AddArrays(typeof(RenderPlayerProjectHierarchySubCategoryData), usedSubCategories as System.Array, new RenderPlayerProjectHierarchySubCategoryData[] {subCategory}) as RenderPlayerProjectHierarchySubCategoryData[];
	}
}//class

/// <summary>
/// Component that owns the catalogue and also runs in edit mode, so assigning projectIdSource in
/// the inspector rebuilds the catalogue without entering play.
/// </summary>
[System.Serializable]
[ExecuteInEditMode()]
public class RenderPlayerProjectHierarchyData : MonoBehaviour
{
	public RenderPlayerProjectHierarchyMainCategoryData[] mainCategory = new RenderPlayerProjectHierarchyMainCategoryData[] {};
	public RenderPlayerProjectHierarchyMainCategoryData[] usedMainCategories = new RenderPlayerProjectHierarchyMainCategoryData[] {};
	public RenderPlayerProjectHierarchyMainCategoryData selectedMainCategory;
	[Space(10)]
	public System.Int32 maxLoadingImages = 0;
	public System.Int32 loadingImageCount;
	public TextAsset projectIdSource;
	public RenderPlayerProjectHierarchyProjectData[] highPriorityProjects = new RenderPlayerProjectHierarchyProjectData[] {};
	
	private RenderPlayerProjectHierarchyProjectData[] usedProjects = new RenderPlayerProjectHierarchyProjectData[] {};
	
	public virtual void Start ()
	{
		
	}
	
	public virtual void Update ()
	{
		if(projectIdSource) {
			AddProject(projectIdSource as TextAsset);
			// Cleared after parsing so the asset is read only once and not again on every frame.
			projectIdSource = null;
		}
		
		if(Application.isPlaying && (loadingImageCount < maxLoadingImages)) {
			LoadMaxPriorityImage();
		}
	}

	public virtual void AddProject (TextAsset projectIdSource)
	{
		// Starts from an empty list, so each source replaces all earlier categories instead of
		// merging with them.
		mainCategory = new RenderPlayerProjectHierarchyMainCategoryData[] {};
		
		if(projectIdSource) {
			// Each line is one entry. Within a line, the semicolon-separated fields have their
			// surrounding double quotes trimmed; for example, the line "";"A/B/C";"D/E/F" adds
			// only A/B/C, because the empty field is skipped and the first valid path ends the
			// line.
			var pathsByMainCategories = projectIdSource.text.Split('\n') as string[];
			for(var pathsByMainCategoryIndex = 0; pathsByMainCategoryIndex < pathsByMainCategories.Length;pathsByMainCategoryIndex++) {
				var paths = (pathsByMainCategories[pathsByMainCategoryIndex] as string).Split(';') as string[];
				for(var pathsIndex = 0; pathsIndex < paths.Length; pathsIndex++) {
					paths[pathsIndex] = paths[pathsIndex].Trim('\"');
				}
				for(var pathIndex = 0; pathIndex < paths.Length; pathIndex++) {
					if(paths[pathIndex] != string.Empty) {
						// A non-empty field that is not a three-part path returns false, so the
						// search moves on to the next field.
						var e = AddProject(paths[pathIndex]);
						if(e)
							break; //only add the first (non-empty) path in this line
					}
				}
			}
		}
	}
	
	public virtual System.Boolean AddProject (System.String projectPath)
	{
		var path = projectPath.Split('/') as string[];
		// Only exactly three slash-separated parts are accepted: "A/B/C" is added, while "A/B" or
		// "A/B/C/D" returns false and adds nothing.
		if(path.Length == 3) {
			AddProject(path[0], path[1], path[2]);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Creation happens inside the Get calls, since each level is either looked up or made, so
	/// these null checks never fail.
	/// </summary>
	public virtual void AddProject (System.String mainId, System.String subId, System.String projectId)
	{
			var mainCategory = GetMainCategory(mainId);
			if(mainCategory != null) {
				var subCategory = mainCategory.GetSubCategory(subId);
				if(subCategory != null) {
					var project = subCategory.GetProject(projectId);
					if(project != null) {
					}
				}
			}
	}

	/// <summary>
	/// Does nothing unless both a main category and its sub-category are selected; otherwise the
	/// project is found or created, given the translation index, and added once to the used list.
	/// </summary>
	public virtual void AddProjectToSelectedSubCategory (System.String projectId, System.Int32 translationIndex)
	{
		if(selectedMainCategory != null && selectedMainCategory.selectedSubCategory != null) {
			var project = selectedMainCategory.selectedSubCategory.GetProject(projectId);
			project.SetTitleTranslationIndex(translationIndex);
			selectedMainCategory.selectedSubCategory.AddToUsed(selectedMainCategory.selectedSubCategory.GetProject(projectId));
		}
	}
	
	/// <summary>
	/// Adds to usedMainCategories by reference and skips an entry that is already present.
	/// </summary>
	public virtual void AddToUsed (RenderPlayerProjectHierarchyMainCategoryData mainCategory)
	{
		var i = 0;
		var found = false;
		while(i < usedMainCategories.Length)
		{
			if(usedMainCategories[i] == mainCategory)
			{
				found = true;
				break;
			}
			i++;
		}
		if(!found)
			usedMainCategories = RuntimeServices.AddArrays(typeof(RenderPlayerProjectHierarchyMainCategoryData), usedMainCategories as System.Array, new RenderPlayerProjectHierarchyMainCategoryData[] {mainCategory}) as RenderPlayerProjectHierarchyMainCategoryData[];
	}
	
	public virtual RenderPlayerProjectHierarchyMainCategoryData GetMainCategory (System.String id)
	{
		var i = 0;
		while(i < mainCategory.Length)
		{
			if(mainCategory[i].id == id)
				return mainCategory[i] as RenderPlayerProjectHierarchyMainCategoryData;
			i++;
		}
		return CreateMainCategory(id);
	}
	
	public virtual RenderPlayerProjectHierarchyMainCategoryData CreateMainCategory (System.String id)
	{
		var mainCategoryData = new RenderPlayerProjectHierarchyMainCategoryData(id);
		mainCategory = RuntimeServices.AddArrays(typeof(RenderPlayerProjectHierarchyMainCategoryData), mainCategory as System.Array, new RenderPlayerProjectHierarchyMainCategoryData[] {mainCategoryData}) as RenderPlayerProjectHierarchyMainCategoryData[];
		return mainCategoryData as RenderPlayerProjectHierarchyMainCategoryData;
	}
	
	/// <summary>
	/// Empties the used lists at the main-category and sub-category levels while keeping the
	/// categories and projects themselves.
	/// </summary>
	public virtual void ClearUsedState ()
	{
		usedMainCategories = new RenderPlayerProjectHierarchyMainCategoryData[] {};
		for(var mainCategoryIndex = 0; mainCategoryIndex < mainCategory.Length; mainCategoryIndex++) {
			mainCategory[mainCategoryIndex].usedSubCategories = new RenderPlayerProjectHierarchySubCategoryData[] {};
			var subcategories = mainCategory[mainCategoryIndex].subCategory as RenderPlayerProjectHierarchySubCategoryData[];
			for(var subCategoryIndex = 0; subCategoryIndex < subcategories.Length; subCategoryIndex++) {
				subcategories[subCategoryIndex].usedProjects = new RenderPlayerProjectHierarchyProjectData[] {};
			}
		}
	}
	
	public virtual RenderPlayerProjectHierarchyMainCategoryData[] GetUsedMainCategories ()
	{
		return mainCategory as RenderPlayerProjectHierarchyMainCategoryData[];
	}
	
	public virtual void SetLanguage (object[] @params)
	{
		if(@params != null && @params.Length == 1) {
		}
	}
	
	public virtual void ClickProject (object[] @params)
	{
		if(@params != null && @params.Length == 1) {
		}
	}
	
	public virtual void ClickProject (RenderPlayerProjectHierarchyProjectData project)
	{
	}
	
	/// <summary>
	/// Picks the used project with the highest priority above 0 among those that have no WWW yet. A
	/// priority of exactly 1 ends the scan at once, and on a tie the earlier project wins; for
	/// example, priorities 0.3, 0.8 and 0.8 pick the second one.
	/// </summary>
	private void LoadMaxPriorityImage ()
	{
		var max = 0.0f;
		RenderPlayerProjectHierarchyProjectData currentProject = null;
		for(var usedProjectIndex = 0; usedProjectIndex < usedProjects.Length; usedProjectIndex++) {
			if((usedProjects[usedProjectIndex].GetImageWWW() == null) && (usedProjects[usedProjectIndex].GetImageLoadPriority() > max)) {
				max = usedProjects[usedProjectIndex].GetImageLoadPriority();
				currentProject = usedProjects[usedProjectIndex] as RenderPlayerProjectHierarchyProjectData;
				if(max == 1) {
					break;
				}
			}
		}
		if(currentProject != null)
			LoadProjectPictureBig(currentProject as RenderPlayerProjectHierarchyProjectData);
	}
	
	private void LoadProjectPictureBig (RenderPlayerProjectHierarchyProjectData project)
	{
		
	}
	
	public virtual void Main ()
	{
	}
	
}//class
