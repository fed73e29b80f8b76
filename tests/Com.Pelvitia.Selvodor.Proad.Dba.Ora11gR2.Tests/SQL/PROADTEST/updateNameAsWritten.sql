update bind_item set name = :NAME where id = :ID
