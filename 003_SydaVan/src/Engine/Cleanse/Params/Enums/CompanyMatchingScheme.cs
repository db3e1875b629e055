/*
 * Two company matching schemes; Cluster is zero, so an unset field holds Cluster.
 */
namespace SydaVan.Engine.Cleanse.Params.Enums
{
    public enum CompanyMatchingScheme
    {
        Cluster,
        Entity
    }
}
