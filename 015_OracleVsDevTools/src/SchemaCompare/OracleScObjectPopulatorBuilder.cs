namespace Oracle.VsDevTools.SchemaCompare
{
  using System;

  /// <summary>
  /// Abstract class representing the Object Populator Builder. Every specialized builder should derive from this class in order to define how various creational methods work.
  /// </summary>
  internal abstract class OracleScObjectPopulatorBuilder
  {
    /// <summary>
    /// Population algorithm attached to this builder, which determines the various creation methods.
    /// </summary>
    protected IOracleScPopulationAlgorithm m_vPopulationAlgorithm;

    /// <summary>
    /// The algorithm supplied at construction; never reassigned by this class.
    /// </summary>
    public IOracleScPopulationAlgorithm PopulationAlgorithm
    {
      get
      {
        return this.m_vPopulationAlgorithm;
      }
    }


    /// <summary>
    /// Constructor: Every specialized builder should call this constructor in order to store the population algorithm reference.
    /// </summary>
    public OracleScObjectPopulatorBuilder(IOracleScPopulationAlgorithm populationAlgorithm)
    {
      this.m_vPopulationAlgorithm = populationAlgorithm;
    }

    /// <summary>
    /// Abstract method to be overriden by various specialized builders in order to provide a concrete algorithm for getting an object populator.
    /// </summary>
    public abstract OracleScObjectPopulator GetPopulator(OracleScObjectType objectType);

    /// <summary>
    /// Abstract method to be overriden by various specialized builders in order to provide a concrete algorithm for getting an aggregate container populator.
    /// </summary>
    public abstract OracleScAggregateContainerPopulator GetAggregateContainerPopulator(OracleScAggregateType aggregateContainerType);
  }
}
