// Namespaces that client files import for classes the client build does not hold.
namespace Code.UI.Lobby { }
namespace FacebookAccount { }
namespace Nova { }
namespace TowerDefence.Constant { }
namespace TowerDefence.Entities { }
namespace TowerDefence.Interface { }
namespace TowerDefense.Audio { }
namespace TowerDefense.Campaign { }
namespace TowerDefense.Config { }
namespace TowerDefense.Controller { }
namespace TowerDefense.Core { }
namespace TowerDefense.Map { }
namespace TowerDefense.PowerSkillUpgrade { }
namespace TowerDefense.Utils { }
namespace TowerDefense.View { }
namespace TowerDefine { }
namespace Ultility { }
