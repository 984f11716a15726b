namespace JaltaVan
{
    /// <summary>
    /// Le fichier choisi (Source) et sa place d'installation (Destination).
    /// </summary>
    public class Paire<TSource, TDestination>
    {
        public Paire(TSource source, TDestination destination)
        {
            Source = source;
            Destination = destination;
        }

        public TSource Source { get; }
        public TDestination Destination { get; }
    }
}
