/*
 * Gang bot that picks its own follow target: a spawn point while neutral, otherwise a smaller
 * enemy crowd, a neutral unit or a random respawn point. Search queues a Follow action under
 * Calmness. An enemy crowd is watched through OnChange; once it is no longer smaller or has died,
 * actions are cleared and a neutral search is queued.
 */
using CyreLor;
using CyreLor.UI;
using UnityEngine;

namespace CyreLor.BOTS
{
    [System.Serializable]
    public class AIGangs : AI
    {
        [SerializeField]
        private string targetName;
        [SerializeField]
        private Transform targetTransform;
        private PlayerCrowd playerCrowdTarget;
        /// <summary>
        /// -1 marks a layer mask that is not resolved yet; the constructor fills both from layer
        /// names.
        /// </summary>
        private int enemiesMask = -1;
        private int neutralMask = -1;
        /// <summary>
        /// Holds at most eight overlap hits per query.
        /// </summary>
        Collider[] colliders = new Collider[8];
        [SerializeField]
        int enemiesFinded = -1;
        public AIGangs(GameObject gameObject) : base(gameObject)
        {
            if (neutralMask == -1)
                neutralMask = LayerMask.GetMask("Neutral");
            if (enemiesMask == -1)
                enemiesMask = LayerMask.GetMask("ActionSphere");
        }

        /// <summary>
        /// An owned bot that is not asked for enemies and has AgressionCount above 200 heads for a
        /// random spawn half the time. A failed enemy search falls back to neutrals, and findEnemy
        /// records whether the enemy search was skipped or failed. Owned bots always return true,
        /// ending at a random spawn if nothing is found; a neutral bot without a spawn returns the
        /// base result.
        /// </summary>
        public override bool Search(bool enemy)
        {
            if (this.Neutral)
            {
                var spawn = GetSpawn();
                if (spawn != null)
                {
                   
                    this.AddAction(AIStatus.Calmness, ActionsFactory.CreateFollow(spawn, this, 5f));
                    return true;
                }
            }
            else
            {
                if (!enemy && AgressionCount > 200 && Random.Range(0f, 1f) > 0.5f)
                {
                    
                    GetRandomSpawn();
                    return true;
                }
                PController pController = null;
                // GetEnemy walks the whole buffer, so stale entries from earlier queries must be
                // cleared first.
                for (int i = 0; i < colliders.Length; i++)
                {
                    colliders[i] = null;
                    
                }
                pController = enemy?GetEnemy():GetNeutral();
                if (pController == null && enemy)
                {
                    enemy = false;
                    pController = GetNeutral();

                }
                findEnemy = !enemy;
                if (pController != null)
                {
                    
                    targetTransform = pController.Transform;
                    targetName = pController.name;
                    this.AddAction(AIStatus.Calmness, ActionsFactory.CreateFollow(pController, 
                        this, 
                        Neutral ? 5f : 13f)); ;
                    return true;
                }
                else
                {
                    
                    GetRandomSpawn();
                    return true;
                }
            }
            return base.Search(enemy);
        }

        Transform GetSpawn()
        {
            return Spawns.RandomElement();
        }

        Transform GetRandomSpawn()
        {
            targetTransform = ExtensionsBase.Instance<IRespawnController>(StaticType.RespawnController).GetPoint(-1, 2);
            targetName = targetTransform.name;
            this.AddAction(AIStatus.Calmness, ActionsFactory.CreateFollow(targetTransform,
                 this,
                 10f)); ;

            return targetTransform;
        }
        /// <summary>
        /// Searches growing radii of i·SearchDistance for i from 1 to 19, e.g. 20 to 380 for 20,
        /// and returns a random hit from the first radius that finds any.
        /// </summary>
        PController GetNeutral()
        {
            for (int i = 1; i < 20; i++)
            {
                var count = Physics.OverlapSphereNonAlloc(transform.position, i * SearchDistance, colliders, neutralMask);
                AttackDistance = 7f;
                if (count > 0)
                {
                    return colliders[Random.Range(0, count)].GetComponent<PController>();
                }
            }
            return null;
        }

        /// <summary>
        /// Searches radii of 30 to 270. It skips non-main bots, itself, its own crowd, dead crowds
        /// and crowds at least as large as its own. Each candidate crowd replaces the watched
        /// OnChange subscription before the size check.
        /// </summary>
        PController GetEnemy()
        {
            for (int i = 1; i < 10; i++)
            {
                enemiesFinded = Physics.OverlapSphereNonAlloc(transform.position, i * 30f, colliders, enemiesMask);
                foreach (var collider in colliders)
                {
                    if (collider == null)
                        continue;
                    var colliderInfo = collider.GetComponentInParent<ColliderInfo>();
                    if (colliderInfo == null)
                        continue;
                    var ai = colliderInfo.AI;
                    if (ai != null && !ai.Main)
                        continue;
                    if (ai == this)
                        continue;
                    if (playerCrowdTarget != null)
                    {
                        playerCrowdTarget.OnChange -= OnChangePlayer;
                    }
                    var player = colliderInfo.Player;
                    if (player == this.Player || player.IsDead)
                        continue;
                    this.playerCrowdTarget = player;
                    if (playerCrowdTarget.IsDead)
                        continue;
                    playerCrowdTarget.OnChange += OnChangePlayer;
                    if (playerCrowdTarget.Count >= this.Player.Count)
                        continue;
                    AttackDistance = 0f;
                    return colliderInfo.PController;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops the OnChange subscription so the target crowd no longer calls this bot.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (playerCrowdTarget != null)
            {
                playerCrowdTarget.OnChange -= OnChangePlayer;
            }
        }

        void OnChangePlayer()
        {
            if (playerCrowdTarget == null)
                return;
            if (playerCrowdTarget.Count >= this.Player.Count || playerCrowdTarget.IsDead)
            {
                playerCrowdTarget.OnChange -= OnChangePlayer;
                ClearActions();
                this.AddAction(AIStatus.Calmness, ActionsFactory.CreateSearch(false, 0.01f, this));
            }
        }
    }
}
