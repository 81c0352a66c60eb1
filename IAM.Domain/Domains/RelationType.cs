/*
 * Relation type lookup with names and active and verified flags, both false by default. The
 * constructor does not assign Id, so Id keeps its default until something sets it.
 */
using IAM.Shared.Domain;
using IAM.Shared.Ids;


namespace IAM.Domain.Domains;

public class RelationType:IBaseEntity
{
    public RelationTypeId Id { get; set; }
    public string Name { get; set; }
    public string NameAlt { get; set; }
    public bool IsVerified { get; set; }
    public bool IsActive { get; set; }

    public RelationType(string name,bool isActive=false,bool isVerified=false,string nameAlt=null)
    {
        Name = name;
        IsActive = isActive;
        IsVerified = isVerified;
        NameAlt = nameAlt;
    }
}
