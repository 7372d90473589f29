/*
 * Keeps the shared list of iron magnet data in an injectable model.
 */
using System.Collections.Generic;

namespace fenlevio.gameplay {
    public class IronMagnetModel : IInjectable {
        public List<IronMagnetData> ironMagnets = new List<IronMagnetData>();
    }
}
