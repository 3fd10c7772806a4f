using UnityEngine;

public class ItemGenerator
{
	public ItemGenerator()
	{
    }

    // we need some chances to make sure not all the items have all the stats
    public static float chanceFloat(float value)
    {
        // Returns value with a one-in-four chance and 0 otherwise; Random.Range(0,4) on ints
        // excludes 4, so chance is 0..3.
        float generated = 0;
        int chance = Random.Range(0,4);
        if(chance == 0)
        {
            generated = value;
        }
        return generated;
    }

    /// <summary>
    /// Integer twin of chanceFloat: value one time in four, else 0.
    /// </summary>
    public static int chanceInt(int value)
    {
        int generated = 0;
        int chance = Random.Range(0,4);
        if(chance == 0)
        {
            generated = value;
        }
        return generated;
    }

    /// <summary>
    /// Builds one random item: picks one of eight categories, fills that category's stats, then
    /// derives a price from them and scales it by the stored game level.
    /// </summary>
    public static item generate()
    {
        item Item = new item();

        // Integer Random.Range excludes the upper bound, so durability is 5..9.
        Item.durability = Random.Range(5, 10);
        // 0..7, one case per category; the same number is stored in category and indexes
        // spriteCategory in the vendor.
        int itemType = Random.Range(0, 8);
        switch (itemType)
        {
            case 0: //HEADS
                string[] headNames = new string[44] {"Royal Ascot", "Old School Akubra", "Ayam", "Hunting Balaclava", "Balmoral Bonnet", "long Barretina", "A Beanie", "Black Bearskin", "Medieval Beret", "Bicorne",
                    "Grey Biretta", "Boater", "Boonie", "Boudoir Hat", "A Breton", "Red Busby", "Smokey Bear Hat", "Campaign Hat", "Capirote", "Capotain",
                    "Cappello Romano", "Tanjak", "Tengkolok Raja", "Serban", "Cartwheel Hat", "casquette", "Caubeen", "Chengziguan", "Chilote Cap", "A Chullo",
                    "Straw Chupalla", "Songkok Melayu", "Kopiah Putih", "Sou'wester", "Umbrella Hat", "Worn Ushanka", "Tyrolean Hat", "Tudor Bonnet", "Tubeteika", "Tricorne",
                    "Trilby", "Beaver Hat", "Sun Hat", "Stetson"};
                // Name arrays are declared with a fixed size of 44, so adding or removing a name
                // without changing the size does not compile.
                Item.name = headNames[Random.Range(0, headNames.Length)];
                Item.category = 0;
                Item.mana = Random.Range(50, 155);
                // Integer bounds produce an int 2..10 that is widened to float; the float
                // overloads below, such as 0.1f..0.5f, can return the upper bound too.
                Item.def1 = ItemGenerator.chanceFloat(Random.Range(2, 11));
                Item.manaPerSec = ItemGenerator.chanceFloat(Random.Range(2, 15));
                Item.reloadSpeed = ItemGenerator.chanceFloat(Random.Range(0.1f, 0.5f));
                Item.attackVolley = ItemGenerator.chanceInt(Random.Range(2, 11));
                Item.dropChance = ItemGenerator.chanceFloat(Random.Range(2, 20));

                // Price is the sum of weighted stats; zeroed chance stats add nothing. Example:
                // mana 100, def1 5, nothing else gives 100 + 100 = 200.
                Item.price = (int)Item.mana;
                // The cast binds before the multiply, so def1 is truncated first: 5.0 * 20 = 100.
                Item.price+= (int)Item.def1*20;
                Item.price+= (int)Item.manaPerSec*15;
                // reloadSpeed is a fraction here, so it is priced as a flat bonus when present
                // rather than scaled.
                if(Item.reloadSpeed > 0){Item.price+= 200;}
                Item.price+= Item.attackVolley*15;
                Item.price+= (int)Item.dropChance*10;

                break;

            case 1: //NECKLACES
                string[] necklaceNames = new string[44] {"Royal Charm", "Old School Charm", "Bear Skin Charm", "Hunting Charm", "Natural Charm", "Sea Charm", "Wolf Skin Charm", "Black Bear Charm", "Snake Eyes", "Dry Corn Charm",
                    "Grey Metal Charm", "Charm", "Order Charm", "Charm Set", "Wall Charm", "Great Charm", "Smoked Wood", "Shrinked Finger", "Giant Toe", "Tiger Nails",
                    "Compressed Wood", "Oily Slime", "King Charm", "Nope Charm", "Nails", "Facial Hair", "Stitched Eyes", "Fish Eyes", "Back Bone", "Bear's Bone",
                    "Used Straw", "Piece of Wood", "A Rock", "Pebble Charm", "Phantom Knife", "Toad", "Poisonous Flower", "Rotten Apple", "Apple Seeds", "Charming Face",
                    "Lucky Lint", "Beaver Skin", "Sun Charm", "Rock Charm"};
                Item.name = necklaceNames[Random.Range(0,necklaceNames.Length)];
                Item.category = 1;
                Item.health = Random.Range(50,155);
                Item.dropChance = ItemGenerator.chanceFloat(Random.Range(5, 25));
                Item.goldPerKill = ItemGenerator.chanceInt(Random.Range(1, 4));
                Item.healPerKill = ItemGenerator.chanceFloat(Random.Range(2, 11));
                Item.moveSpeed = ItemGenerator.chanceFloat(Random.Range(0.1f, 0.2f));
                Item.attackVolley = ItemGenerator.chanceInt(Random.Range(2, 11));
                Item.healPerHit = ItemGenerator.chanceFloat(Random.Range(1, 5));

                Item.price = (int)Item.health;
                Item.price+= (int)Item.dropChance*10;
                Item.price+= Item.goldPerKill*100;
                Item.price+= (int)Item.healPerKill*25;
                // moveSpeed is 0.1..0.2, too small to scale usefully, so any non-zero value adds a
                // flat 150.
                if(Item.moveSpeed > 0){Item.price+= 150;}
                Item.price+= Item.attackVolley*15;
                Item.price+= (int)Item.healPerHit*20;

            break;

            case 2: //AMULETS
                string[] amuletNames = new string[44] {
                    "Royal Amulet", "Old Amulet", "Bear Tooth Amulet", "Claw Amulet", "Wood Bark Amulet", "Muddy Amulet", "Wolf Fang Amulet", "Grizzly Amulet", "Snake Eyes Amulet", "Teeth Amulet",
                    "Grey Metal Amulet", "Amulet", "Order Amulet", "Magic Amulet", " Mirror Amulet", "Great Amulet", "Smoked Wood Amulet", "Shrinked Toe Amulet", "Toe Nail Amulet", "Tiger Fang Amulet",
                    "Wooden Amulet", "Brass Amulet", "King Amulet", "Copper Amulet", "Pearls", "Small Amulet", "Wraith Eyes Amulet", "Fish Head Amulet", "Disk Bone Amulet", "Bear's Amulet",
                    "Thin Amulet", "Rocky Amulet", "Rock", "Pebble Amulet", "Phantom Amulet", "Pet Amulet", "Poisonous Flower Amulet", "Rotten Meat Amulet", "Pineapple Amulet", "Chain",
                    "Lucky Amulet", "Beaver Eyes Amulet", "Tail Amulet", "Wild Grass Amulet"
                    };
                Item.name = amuletNames[Random.Range(0,amuletNames.Length)];
                Item.category = 2;
                // Amulets always carry goldPerKill (1..3), so their price starts at 100..300.
                Item.goldPerKill = Random.Range(1,4);
                Item.def2 = ItemGenerator.chanceFloat(Random.Range(2, 11));
                Item.dropChance = ItemGenerator.chanceFloat(Random.Range(2, 25));
                Item.attackSpeed = ItemGenerator.chanceFloat(Random.Range(0.1f, 0.15f));
                Item.manaPerHit = ItemGenerator.chanceFloat(Random.Range(1, 6));
                Item.manaPerKill = ItemGenerator.chanceFloat(Random.Range(2, 12));
                Item.attackVolley = ItemGenerator.chanceInt(Random.Range(1, 11));

                Item.price = Item.goldPerKill*100;
                Item.price += (int)Item.def2*20;
                Item.price += (int)Item.dropChance*10;
                if(Item.attackSpeed > 0){Item.price+= 200;}
                Item.price += (int)Item.manaPerHit*20;
                Item.price += (int)Item.manaPerKill*25;
                Item.price += Item.attackVolley*15;
                break;

            case 3: //RINGS
                string[] ringNames = new string[44]{
                    "Royal Ring", "Old Ring", "Agate Ring", "Alexandrite Ring", "Amethyst Ring", "Black Onyx Ring", "Citrine Ring", "Emerald Ring", "Garnet Eyed Ring", "Jade Ring",
                    "Lapis Lazuli Ring", "Moonstone", "Opal Ring", "Pearl Ring", " Peridot Ring", "Great Ring", "Ruby Ring", "Sapphire Ring", "Tanzanite Ring", "Topaz Ring",
                    "Tourmaline Ring", "Brass Ring", "King Ring", "Copper Ring", "Turquoise Ring", "Small Ring", "Wraith Eyes Ring", "Coral Ring", "Aquamarine Ring", "Quartz Ring",
                    "Thin Ring", "Rocky Ring", "Blue Topaz Ring", "Pebble Ring", "Phantom Ring", "Ruby Ring", "Crystal Ring", "Diamond Ring", "Zircon Ring", "Loop",
                    "Lucky Ring", "Olivine Ring", "Lolite Ring", "Golden Jubilee"
                 };
                Item.name = ringNames[Random.Range(0, ringNames.Length)];
                Item.category = 3;
                // Rings always get reloadSpeed, but their price ignores it and starts from a flat
                // 200 instead.
                Item.reloadSpeed = Random.Range(0.1f, 0.5f);
                Item.def3 = ItemGenerator.chanceFloat(Random.Range(2, 11));
                Item.healPerSec = ItemGenerator.chanceFloat(Random.Range(2, 15));
                Item.attackSpeed = ItemGenerator.chanceFloat(Random.Range(0.1f, 0.15f));
                Item.manaPerHit = ItemGenerator.chanceFloat(Random.Range(1, 6));
                Item.manaPerKill = ItemGenerator.chanceFloat(Random.Range(2, 12));
                // Health is rolled as 50..154, then kept only one time in four.
                Item.health = ItemGenerator.chanceInt(Random.Range(50, 155));

                Item.price = 200;
                Item.price+= (int)Item.def3*20;
                Item.price+= (int)Item.healPerSec*15;
                if(Item.attackSpeed > 0){Item.price+= 200;}
                Item.price+= (int)Item.manaPerHit*20;
                Item.price+= (int)Item.manaPerKill*25;
                Item.price+= (int)Item.health;
                break;

            case 4: //CLOTHINGS
                string[] clothingsNames = new string[44] {"Royal Robe", "Old Garment", "Abaya", "Tricivara", "Black Robe", "Kaftan", "Senagalese Kaftan", "Judge's Gown", "Transparent Cape", "Black Cloak",
                    "Shiny Cloak", "French Robe", "Dragon Robe", "Jubah", "Cassock", "Academy Robe", "Ruby Robe", "Light Vestment", "Royal Drapes", "Night Mantle",
                    "Tour Robe", "White Cloak", "King's Mantle", "Royal Vestment", "Nomadic Kaftan", "Jubah Hitam", "Ceremony Drapes", "Royal Garment", "White Abaya", "Jubah Sado",
                    "Red Cloak", "Rocky Robes", "Blue Cape", "Silk Cape", "Ceremony Tunic", "Ruby Tunic", "Noble Drapes", "Noble Mantle", "Drapes", "Tiger Robe",
                    "Classy Tunic", "Classy Mantle", "Classy Cape", "Golden Cloak"
                };
                Item.name = clothingsNames[Random.Range(0, clothingsNames.Length)];
                Item.category = 4;
                Item.health = Random.Range(50, 155);
                Item.def1 = ItemGenerator.chanceFloat(Random.Range(2, 11));
                Item.manaPerSec = ItemGenerator.chanceFloat(Random.Range(2, 15));
                Item.reloadSpeed = ItemGenerator.chanceFloat(Random.Range(0.1f, 0.5f));
                Item.healPerHit = ItemGenerator.chanceInt(Random.Range(1, 6));
                Item.goldPerKill = ItemGenerator.chanceInt(Random.Range(1, 4));

                Item.price = (int)Item.health;
                Item.price+= (int)Item.def1*20;
                Item.price+= (int)Item.manaPerSec*15;
                if(Item.reloadSpeed > 0){Item.price+= 200;}
                Item.price+= (int)Item.healPerHit*20;
                Item.price+= Item.goldPerKill*100;

                break;

            case 5: //PANTS
                string[] pantsNames = new string[44] {"Royal Pants", "Old Pants", "Comfy Pants", "Leather Pants", "Black Pants", "Breeches", "Mongolese Kicks", "Judge's Kicksies", "Transparent Bell Bottom", "Black Moles",
                    "Shiny Rice Bags", "French Peg Tops", "Skilts", "Hams", "Trolley Wags", "Academy Pants", "Canvasseens", "Light Calf Clingers", "Royal Bum Bags", "Night Pants",
                    "Smart Pants", "White Kicksies", "King's Kicksters", "Royal Kicksies", "Nomadic Pants", "Over Pants", "Ceremonial Pants", "Bottom Kicks", "White Pants", "Sleep Pants",
                    "Red Bermudas", "Dungarees", "Blue Pantaloons", "Silk Pantaloons", "Ceremony Pantaloons", "Red Knickers", "Noble Briefs", "Noble Corduroys", "Pedal Pushers", "Tiger Chinos",
                    "Classy Pants", "Classy Skilts", "Silky Hams", "Golden Moles"};
                Item.name = pantsNames[Random.Range(0,pantsNames.Length)];
                Item.category = 5;
                Item.mana = Random.Range(75, 300);
                Item.def2 = ItemGenerator.chanceFloat(Random.Range(1, 11));
                Item.moveSpeed = ItemGenerator.chanceFloat(Random.Range(0.1f, 0.2f));
                Item.attackSpeed = ItemGenerator.chanceFloat(Random.Range(0.1f, 0.15f));
                Item.manaPerHit = ItemGenerator.chanceFloat(Random.Range(1, 6));
                Item.manaPerKill = ItemGenerator.chanceFloat(Random.Range(2, 12));
                Item.healPerKill = ItemGenerator.chanceFloat(Random.Range(2, 12));

                Item.price = (int)Item.mana;
                Item.price+= (int)Item.def2*20;
                if(Item.moveSpeed > 0){Item.price+= 150;}
                if(Item.attackSpeed > 0){Item.price+= 200;}
                Item.price+= (int)Item.manaPerHit*20;
                Item.price+= (int)Item.manaPerKill*25;
                Item.price+= (int)Item.healPerKill*25;
                break;

            case 6: //SHOES
                string[] shoesNames = new string[44] {"Pointe Shoe", "Old Bast Shoe", "Comfy Shoe", "Blucher Shoe", "Black Shoe", "Brogue", "Brogan", "Cantabrian Albarcas", "Chopine", "Black Clog",
                    "Shiny Court Shoe", "French Shoe", "Derby Shoe", "Dori", "Moccasine", "Academy Shoe", "Espadrille", "Light Boot", "Royal Galesh", "Giveh",
                    "Huarache", "White Jumpsoles", "King's Jutti", "Royal Kleets", "Nomadic Chappal", "Sandal", "Ceremonial Loafer", "Bottom Mule", "White Opanak", "Opinga",
                    "Red Oxford", "Pampootie", "Blue Pointinini", "Silk Slippers", "Ceremony Silver Shoe", "Red Sneaker", "Noble Slipper", "Noble Sandal", "Tsarouhi", "Tiger Shoe",
                    "Classy Winklepicker", "Red Sandal", "Silky Venetian", "Golden Clog"
                 };
                Item.name = shoesNames[Random.Range(0, shoesNames.Length)];
                Item.category = 6;
                // Shoes always get moveSpeed, covered by the flat 150 base price rather than a
                // per-point term.
                Item.moveSpeed = Random.Range(0.1f, 0.3f);
                Item.def3 = ItemGenerator.chanceFloat(Random.Range(1, 11));
                Item.healPerSec = ItemGenerator.chanceFloat(Random.Range(2, 15));
                Item.manaPerSec = ItemGenerator.chanceFloat(Random.Range(2, 15));
                Item.healPerHit = ItemGenerator.chanceFloat(Random.Range(1, 5));
                Item.healPerKill = ItemGenerator.chanceFloat(Random.Range(2, 12));

                Item.price = 150;
                Item.price+= (int)Item.def3*20;
                Item.price+= (int)Item.healPerSec*15;
                Item.price+= (int)Item.manaPerSec*15;
                Item.price+= (int)Item.healPerHit*20;
                Item.price+= (int)Item.healPerKill*25;
                break;
            case 7: //GEMS
                string[] gemsNames = new string[44]{
                    "Aluxos Braca", "Maximus Sladar", "Clusion Redar", "Black Worchian", "Extempor Blatu", "Masterium Phantom", "Brofist", "Canta Lupur", "Cho", "Aluxious Gram",
                    "Abra Za", "Zam Zam", "Logica Maxtermus", "Maxterium Logica", "Externus Bladu", "Acamium Gall", "Esperanza Smiff", "Lightiuos grain", "Romanium Grande", "Rasperanza Redar",
                    "Alchemium Go", "Westeros fil", "Bracas Alexi", "Tempo Forma", "No Especi", "San Dan to", "Galium Salium", "Santau", "Manti Braza", "Undescra Kuasa",
                    "Spill Blaka", "Illusio Grande", "Hypno Grande", "Frantic Trace", "Logica Externus", "Redar Externus", "Multi Externus", "Grande Magi", "Bandang", "Gran extranus",
                    "Ramus Tranus", "Extempor Gran", "Aluxio Venetian", "Esperanci Go" };
                Item.name = gemsNames[Random.Range(0, gemsNames.Length)];
                Item.category = 7;

                // 1..3, used for both the element shown in the description and the impact effect;
                // 0 is left for non-gems, which getBGImage and generateDescription rely on.
                int projectileType = Random.Range(1, 4);
                Item.projectileElementalIndex = projectileType;
                Item.impactIndex = projectileType;

                // Gems split into two builds: type A spends mana and may split or nova; type B
                // generates mana and may pierce, stun or slow.
                int build = Random.Range(0,2);
                if(build == 0) //TYPE A
                {
                    Item.projectileConsumeMana = Random.Range(30, 40);

                    // Each element uses its own band of projectileIndex: type A uses 3-5, 8-10 and
                    // 13-15; type B uses 1-2, 6-7 and 11-12.
                    if (projectileType == 1)
                    {
                        Item.projectileIndex = Random.Range(3, 6);
                    }
                    if (projectileType == 2)
                    {
                        Item.projectileIndex = Random.Range(8, 11);
                        // Burn is only rolled for the fire element, so other elements keep
                        // impactBurnChance at 0 and the price and description skip it.
                        Item.impactBurnChance = ItemGenerator.chanceFloat(Random.Range(35, 55));
                        Item.impactBurnDamage = Random.Range(30, 45);
                    }
                    if (projectileType == 3)
                    {
                        Item.projectileIndex = Random.Range(13, 16);
                    }

                    Item.projectileSpeed = 5.8f;
                    Item.projectileAccuracy = 0.4f;
                    Item.projectileDamage = Random.Range(70, 95);

                    // A one-in-five roll decides whether multiShots is used; otherwise the
                    // projectile does not split.
                    int splitRoll = Random.Range(0, 5);
                    int multiShots = Random.Range(1, 4);
                    // Multi-shot gems swap the earlier damage roll for a lower one (30..54) with
                    // higher accuracy, so the split total does not simply multiply the single-shot
                    // damage.
                    if(multiShots > 1 && splitRoll == 0)
                    {
                        Item.projectileAccuracy = 0.95f;
                        Item.projectileDamage = Random.Range(30, 55);
                    }
                    Item.projectileSplit = (splitRoll == 0) ? multiShots : 1;

                    Item.impactNovaChance = ItemGenerator.chanceFloat(Random.Range(30, 45));
                    // Nova reuses the projectile's visual index, so this must stay after
                    // projectileIndex is chosen.
                    Item.impactNovaIndex = Item.projectileIndex;
                    Item.impactNovaSpeed = 3.5f;
                    Item.impactNovaAccuracy = 0.55f;
                    Item.impactNovaDamage = Random.Range(30, 45);

                    Item.price = 200;
                    Item.price+= Item.projectileSplit*20;
                    Item.price+= (int)Item.impactNovaChance;
                    Item.price+= (int)Item.impactBurnChance;
                }
                else //TYPE B
                {
                    Item.projectileGenerateMana = Random.Range(15, 25);
                    // 1 one time in four, else 0, so piercing works as a flag and picks the second
                    // index of each pair.
                    Item.projectilePiercing = ItemGenerator.chanceInt(1);

                    if (projectileType == 1)
                    {
                        if(Item.projectilePiercing == 0)
                        {
                            Item.projectileIndex = 1;
                        }else
                        {
                            Item.projectileIndex = 2;
                        }
                    }
                    if (projectileType == 2)
                    {
                        if (Item.projectilePiercing == 0)
                        {
                            Item.projectileIndex = 6;
                        }else
                        {
                            Item.projectileIndex = 7;
                        }
                    }
                    if (projectileType == 3)
                    {
                        if (Item.projectilePiercing == 0)
                        {
                            Item.projectileIndex = 11;
                        }else
                        {
                            Item.projectileIndex = 12;
                        }
                    }


                    Item.projectileSpeed = 6.2f;
                    Item.projectileAccuracy = 0.4f;
                    Item.projectileDamage = Random.Range(35, 50);
                    Item.projectileSplit = 1;

                    Item.impactStunChance = ItemGenerator.chanceFloat(Random.Range(35, 55));
                    Item.impactSlowChance = ItemGenerator.chanceFloat(Random.Range(35, 55));

                    // Random base price of 150..169 before bonuses, unlike the fixed bases
                    // elsewhere.
                    Item.price = Random.Range(150, 170);
                    Item.price+= Item.projectilePiercing*100;
                    Item.price+= (int)Item.impactStunChance;
                    Item.price+= (int)Item.impactSlowChance;
                }

                break;
        }

        // An absent key reads as 0, making the exponent 1 and leaving the price unchanged. Float
        // division matters: level 15 gives price^1.5, so 400 becomes 8000.
        float gameLevel = PlayerPrefs.GetInt("GameLevel");
        // Pow grows quickly with level; large bases at high levels can overflow the int cast.
        Item.price= (int)Mathf.Round(Mathf.Pow(Item.price, 1+(gameLevel/30)));
        return Item;
    }

    /// <summary>
    /// Lists only non-zero stats, one per line after a leading newline, and always ends with
    /// durability.
    /// </summary>
    public static string generateDescription(item item)
    {
        string description = string.Empty;

        if (item.health > 0)
        {
            description+= "\nIncrease Health by: " + item.health.ToString("F0");
        }

        if (item.mana > 0)
        {
            description += "\nIncrease Mana By: " + item.mana.ToString("F0");
        }

        if (item.def1 > 0)
        {
            description += "\nWater Defense +" + item.def1.ToString("F0");
        }

        if (item.def2 > 0)
        {
            description += "\nFire Defense +" + item.def2.ToString("F0");
        }

        if (item.def3 > 0)
        {
            description += "\nEarth Defense +" + item.def3.ToString("F0");
        }

        if (item.healPerSec > 0)
        {
            description += "\nHeal Per Seconds: " + item.healPerSec.ToString("F0") ;
        }

        if (item.healPerHit > 0)
        {
            description += "\nHeal Per Hit: " + item.healPerHit.ToString("F0");
        }

        if (item.healPerKill > 0)
        {
            description += "\nHeal Per Kill: " + item.healPerKill.ToString("F0");
        }

        if (item.manaPerSec > 0)
        {
            description += "\nMana Per Seconds: " + item.manaPerSec.ToString("F0");
        }

        if (item.manaPerHit > 0)
        {
            description += "\nMana Per Hit: " + item.manaPerHit.ToString("F0");
        }

        if (item.manaPerKill > 0)
        {
            description += "\nMana Per Kill: " + item.manaPerKill.ToString("F0");
        }

        if (item.goldPerKill > 0)
        {
            description += "\nGold Per Kill: " + item.goldPerKill;
        }

        if (item.dropChance > 0)
        {
            description += "\nDrop Rate +" + item.dropChance.ToString("F0") + "%";
        }

        if (item.moveSpeed > 0)
        {
            // moveSpeed and attackSpeed are stored as fractions and shown as percentage points:
            // 0.15 becomes 15.
            description += "\nMove Speed by +" + (item.moveSpeed * 100).ToString("F0") ;
        }

        if (item.attackSpeed > 0)
        {
            description += "\nAttack Speed +" + (item.attackSpeed * 100).ToString("F0");
        }

        if (item.attackVolley > 0)
        {
            description += "\nAttacks Per Volley +" + item.attackVolley;
        }

        if (item.reloadSpeed > 0)
        {
            description += "\nReduce Cooldown by: " + item.reloadSpeed.ToString("F1") + " Secs" ;
        }

        if (item.projectileElementalIndex == 1){description+= "\nWater Element";}
        if (item.projectileElementalIndex == 2) { description += "\nFire Element"; }
        if (item.projectileElementalIndex == 3) { description += "\nEarth Element"; }

        if (item.projectileDamage > 0)
        {
            description += "\nDamage: " + item.projectileDamage.ToString("F0");
        }

        if (item.projectileConsumeMana > 0)
        {
            description += "\nCasting Consumes " + item.projectileConsumeMana.ToString("F0") + " Mana" ;
        }

        if (item.projectileGenerateMana > 0)
        {
            description += "\nCasting Generates " + item.projectileGenerateMana.ToString("F0") + " Mana";
        }

        if (item.projectilePiercing > 0)
        {
            description += "\nPierces Through Enemies";
        }

        // A split of 1 means a single projectile, so only values above 1 are listed.
        if (item.projectileSplit > 1)
        {
            description += "\nSplits Into " + item.projectileSplit + " Projectiles";
        }

        if (item.impactNovaChance > 0)
        {
            description += "\n" + item.impactNovaChance.ToString("F0") + "% Chance To Cast Nova";
        }

        // Nova damage is keyed on the chance, because damage is rolled even when the chance came
        // back 0.
        if (item.impactNovaChance > 0)
        {
            description += "\nNova Damage: " + item.impactNovaDamage.ToString("F0");
        }

        if (item.impactStunChance > 0)
        {
            description += "\n" + item.impactStunChance.ToString("F0") + "% Chance To Inflict Stun";
        }

        if (item.impactSlowChance > 0)
        {
            description += "\n" + item.impactSlowChance.ToString("F0") + "% Chance To Slow Enemy";
        }

        if (item.impactBurnChance > 0)
        {
            description += "\n" + item.impactBurnChance.ToString("F0") + "% Chance To Cause Burn";
        }

        // Same rule as nova: burn damage is shown only if the burn chance survived.
        if (item.impactBurnChance > 0)
        {
            description += "\nBurn Damage: " + item.impactBurnDamage.ToString("F0");
        }

        description += "\n\nDurability: " + item.durability;

        return description;
    }
}
