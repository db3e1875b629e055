namespace SydaVan.IWebSuppressClient.Models.Dataset.Categories
{
    /// <summary>
    /// Marks a new-occupier (relocation) dataset where a dataset is shown (a control's Tag).
    /// </summary>
    public class DatasetCategoryNewOccupier
    {
    }
}
