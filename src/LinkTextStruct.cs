[System.Serializable()]
public class LinkTextStruct {
    
    public string translationId = string.Empty;
    
    /// <summary>
    /// Several links can belong to one translationId.
    /// </summary>
    public LinkStruct[] links = new LinkStruct[0];
}
/*
Mindegyik translationId-hoz társítva egynél több link is lehet
*/
