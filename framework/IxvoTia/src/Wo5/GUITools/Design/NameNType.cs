/*
 * Row entry for GridDropDown: either an item with name, type and description, or a category header
 * carrying only a Category. Equality compares just Name and Type, which lets the editors find an
 * entry with IndexOf. A header has an empty Name and a null Type.
 */
using System;
using System.ComponentModel;

namespace IxvoTia.Wo5.GUITools.Design
{
  sealed class NameNType
  {
    private string _Description;
    private string _Category;
    private string _Name;
    private Type _Type;
    public NameNType(string Name, Type Type, string Description)
    {
      this.Description = Description;
      this.Name = Name;
      this.Type = Type;
      this.Category = string.Empty;
    }
    public NameNType(string Name, Type Type)
    {
      this.Description = string.Empty;
      this.Name = Name;
      this.Type = Type;
      this.Category = string.Empty;
    }
    public NameNType(string Category)
    {
      this.Description = string.Empty;
      this.Name = string.Empty;
      this.Type = null;
      this.Category = Category;
    }

    public string Description
    {
      get { return _Description; }
      protected set { _Description = value; }
    }
    public string Category
    {
      get { return _Category; }
      protected set { _Category = value; }
    }
    public string Name
    {
      get { return _Name; }
      protected set { _Name = value; }
    }
    public Type Type
    {
      get { return _Type; }
      protected set { _Type = value; }
    }


    public override string ToString()
    {
      return _Name;
    }

    public override bool Equals(object obj)
    {
      if (obj.GetType() != this.GetType())
      {
        return false;
      }
      NameNType item = (NameNType)obj;
      return this.Name == item.Name && this.Type == item.Type;
    }

    public override int GetHashCode()
    {
      // Matches Equals by hashing only Name and Type; a header's null Type adds 0.
      return this.Name.GetHashCode() ^ (this.Type == null ? 0 : this.Type.GetHashCode());
    }

  }
}
