/*
 * Declares the contracts a Core works with: listener callbacks for set, round, player decision and
 * card-flip events; a rule source for player count, ante, bet bounds, raise cap and commission;
 * and a store of double values keyed by string tag.
 */
namespace ShowHand
{
    public interface ICoreListener
    {
        void OnOneSetStart(Core core, int setCount);
        void OnOneSetEnd(Core core, int setCount);
        void OnRoundStart(Core core, int roundCount);
        void OnRoundEnd(Core core, int roundCount);
        void OnPlayerDecisionStart(Core core, Player player);
        void OnPlayerDecisionEnd(Core core, Player player);
        void OnPlayerFlipCard(Core core, Player player);
    }

    public interface ICoreRule
    {
        int GetPlayerMaxCount();
        double GetAnte();
        double GetOneBetMax();
        double GetOneBetMin();
        int GetOneRoundRaiseMax();
        float GetCommision();
    }

    public interface ISensitiveData
    {
        double GetDouble(string tag);
        void SetDouble(string tag, double value);
    }
}
