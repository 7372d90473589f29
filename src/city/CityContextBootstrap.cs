using UnityEngine;
using fenlevio.foundation;
using fenlevio.city;
using fenlevio.application;

namespace fenlevio.city
{
	/// <summary>
	/// Builds the city context, binding its models, configs and engines before starting the context
	/// and injecting the city root.
	/// </summary>
	public class CityContextBootstrap : ChildContextBootstrap
	{
		public CoroutineRunner coroutineRunner;
		public CityRoot	cityRoot;
		public BlockInputEngine blockInputEngine;		
		
		[Header("Engines")]
		public CityEngine cityEngine;
		public PigeonDroneEngine pigeonDroneEngine;
		public SoftLoadingScreenEngine softLoadingScreenEngine;
		public CityFreezeFrameEngine cityFreezeFrameEngine;

		[Header("Description configs")] 
		public FactoryDescriptionConfig factoryDescriptions;
		public BuilderDescriptionsConfig builderDescriptions;

		private Injector _injector;
		
		protected override void OnAwake(Context parentContext)
		{
			// create our context
			CityContext newContext = new CityContext(this, parentContext);
			context = newContext;

			// temp reference to injector to shorten code for using throughout the method
			_injector = newContext.injector;

			// Bound first so that anything constructed later can run coroutines.
			_injector.Bind<ICoroutineRunner>(coroutineRunner);

			// create our signals for the context - this needs to happen before binding the engines
			_injector.Bind<CitySignals>(new CitySignals());

			//create some models
			_injector.Bind<CityModel>(new CityModel());
			_injector.Bind<ModalDialogModel>(new ModalDialogModel());
			_injector.Bind<CityTutorialsModel>(new CityTutorialsModel()); 
			_injector.Bind<FactoryResourceCalculator>(new FactoryResourceCalculator());
			_injector.Bind<AuxEnginesHolder>(new AuxEnginesHolder());
			_injector.Bind<IBuildingSpriteHelper>(new BuildingSpriteHelper());
			_injector.Bind<MissionsModel>(new MissionsModel());
			_injector.Bind<MapUIModel>(new MapUIModel());
			
			_injector.Bind<IFactoryDescriptionConfig>(factoryDescriptions);
			_injector.Bind<IBuilderDescriptionsConfig>(builderDescriptions);
			
			// Kept in a local so that PostBindings can be called once the context has started.
			QuestCityCityQueries cityQueries = new QuestCityCityQueries();
			_injector.Bind<IQuestCityQueries>(cityQueries);
			
			CollectionsResourceCache collectionsResourceCache = new CollectionsResourceCache();
			_injector.Bind<ICollectionsResourceCache>(collectionsResourceCache);
		
			// bind our engines
			BindEngines();
            
			// start our context
			context.Start();
            
			//There is some work that happens when City Queries is post bindings
			cityQueries.PostBindings();

			// inject the city root AFTER all models are created
			_injector.Inject(cityRoot);
			cityRoot.OnPostConstruct();
		}

		/// <summary>
		/// Binds scene-assigned engine components under their interfaces; fields left unassigned in
		/// the scene would be bound as null.
		/// </summary>
		private void BindEngines()
		{
			// this class is used as a dumping ground for adding engines to a context
			_injector.Bind<ICityEngine>(cityEngine);
			_injector.Bind<IPigeonDroneEngine>(pigeonDroneEngine);
			_injector.Bind<IBlockInputEngine>(blockInputEngine);
			_injector.Bind<ISoftLoadingScreenEngine>(softLoadingScreenEngine);
			_injector.Bind<ICityFreezeFrameEngine>(cityFreezeFrameEngine);
		}
	}
}
