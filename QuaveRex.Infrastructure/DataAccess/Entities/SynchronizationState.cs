using System;
using QuaveRex.Infrastructure.DataAccess.Enums;

namespace QuaveRex.Infrastructure.DataAccess.Entities
{
    public class SynchronizationState : Entity
    {
        public DateTime StartDate { get; set; }
        public SynchronizationStage Stage { get; set; }
        public int StageProgress { get; set; }
        public int StageMaxProgress { get; set; }
        public User User { get; set; }
    }
}
