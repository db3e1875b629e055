namespace SydaVan.IWebSuppressClient.Models.Dataset.Categories
{
    /// <summary>
    /// Marks a suppression (drop) dataset where a dataset is shown (a control's Tag).
    /// </summary>
    public class DatasetCategorySuppress
    {
    }
}
