/*
 * On the CreateRoom message, spawns maxBotsCount bots, 5 by default. Each bot gets a random
 * weapon, initialised collider info, an AISniperDuel brain that starts with a search action for
 * the Calmness status, and an initialised NetObjectsDisabler, and is then marked Main.
 */
using System;
using UnityEngine;

namespace CyreLor
{
    public class AIDispatcherSniperDuel : AIDispatcherBase
    {
        [SerializeField] private int maxBotsCount = 5;
        
        private DataWeapons weapons;
        
        public override void Reaction(Message message, params object[] parameters)
        {
            base.Reaction(message, parameters);

            switch (message)
            {
                case Message.CreateRoom:
                    
                    // The weapon data is fetched once and cached for later rooms.
                    if (this.weapons == null)
                    {
                        this.weapons = ExtensionsBase.GetDatas<DataWeapons>(ReferenceType.Weapons);
                    }
                    
                    for (int i = 0; i < this.maxBotsCount; i++)
                    {
                        // Each bot is spawned through the Connector instance with the first
                        // argument true and the id of a randomly picked weapon.
                        GameObject player = ExtensionsBase.Instance<IConnector>(StaticType.Connector).SpawnWithTeam(true, this.weapons.Random.Id);
                        player.GetOrAdd<ColliderInfo>().Init();
                        
                        BOTS.AISniperDuel aI = new BOTS.AISniperDuel(player);
                        // The spawned object must carry IUnitController and NetObjectsDisabler
                        // components; GetComponent gives null for a missing one, and the call on
                        // it then throws.
                        player.GetComponent<IUnitController>().AI = aI;
                        aI.AddAction(AIStatus.Calmness, BOTS.ActionsFactory.CreateSearch(true, 0.01f, aI));
                        // Logged at error level once per bot.
                        UnityEngine.Debug.LogError("Create Search");
                        player.GetComponent<NetObjectsDisabler>().Init();
                        aI.Main = true;
                    }
                    
                    break;
            }
        }
    }
}
