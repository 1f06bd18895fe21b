// Namespaces that files import but that hold none of the game's types.
namespace Lorrevia.Audio { }
namespace Lorrevia.Extension { }
namespace Lorrevia.GUI { }
namespace Lorrevia.Geometry { }
namespace Lorrevia.GameUtils.Render { }
namespace Lorrevia.Upgrades { }
namespace Lorrevia.Utils.Extensions { }
namespace Lorrevia.Utils.UnityEngineX { }
namespace Lorrevia.WellRounded { }
namespace Logic.EffectConditions { }
namespace Logic.EffectNodes { }
namespace Logic.Weapon { }
namespace Logic.Weapons { }
