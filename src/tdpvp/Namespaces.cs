// Namespaces that battle files import for classes the client build does not hold.
namespace tdpvp.ability { }
namespace tdpvp.entity.http { }
namespace tdpvp.exception { }
namespace tdpvp.extensions { }
namespace tdpvp.game { }
namespace tdpvp.logger { }
namespace tdpvp.manager.effect { }
namespace tdpvp.manager.entity { }
namespace tdpvp.manager.network { }
namespace tdpvp.manager.quest { }
namespace tdpvp.manager.skill { }
namespace tdpvp.manager.summon { }
namespace tdpvp.manager.wave { }
namespace tdpvp.reflection { }
namespace tdpvp.resources { }
namespace tdpvp.skill.mutator { }
